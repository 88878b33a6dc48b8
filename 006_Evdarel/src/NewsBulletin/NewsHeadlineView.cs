/*
 * Pooled UI element that displays one NewsHeadline. The pool calls OnSpawned with the data and the
 * pool itself; that call fills the texts, wires the learn-more button and binds both images.
 * Dispose hands the view back to the stored pool, and the pool then calls OnDespawned, which
 * disposes every sprite subscription made during that spawn. The nested Factory and Pool types are
 * what the installer binds.
 */
namespace Evdarel.NewsBulletin
{
    using Ralvevik.BlindUtilities.DebugUtilities;
    using ColorPalette;
    using System;
    using System.Collections.Generic;
    using TMPro;
    using UITools.UICommands;
    using UnityEngine;
    using UnityEngine.UI;
    using UniRx;
    using Zenject;
    using JetBrains.Annotations;
    using UnityEngine.Assertions;

    public sealed class NewsHeadlineView : MonoBehaviour, IPoolable<NewsHeadline, IMemoryPool>, IDisposable
    {
        [SerializeField] private TMP_Text _header;
        [SerializeField] private TMP_Text _content;
        [SerializeField] private Image _icon;
        [SerializeField] private Image _background;
        [SerializeField] private CommandButton _learnMoreButton;
        [SerializeField, ColorId] private string _noIconColor;
        [SerializeField, ColorId] private string _noBackgroundColor;

        private IMemoryPool _pool;
        /// <summary>
        /// Sprite subscriptions for the current spawn. Awake creates this as a CompositeDisposable,
        /// whose Clear disposes and removes every entry.
        /// </summary>
        private ICollection<IDisposable> _subscriptions;
        private ColorPalettePreset _colorPalette;

        [Inject]
        private void Init(ColorPalettePreset colorPalette)
        {
            _colorPalette = colorPalette.AssertNotNull(nameof(colorPalette));
        }

        private void Awake()
        {
            _subscriptions = new CompositeDisposable();
        }
        
        /// <summary>
        /// On spawned from pool
        /// </summary>
        public void OnSpawned(NewsHeadline headlineData, IMemoryPool pool)
        {
            // Dispose depends on this stored pool, so it must only be called on a view that has
            // been spawned.
            _pool = pool;
            _header.text = headlineData.Header;
            _content.text = headlineData.BriefContent;
            _learnMoreButton.Init(headlineData.LearnMoreCommand);

            BindImage(headlineData.IconObservable, _icon, _noIconColor);
            BindImage(headlineData.BackgroundImageObservable, _background, _noBackgroundColor);
        }

        /// <summary>
        /// On returning to pool
        /// </summary>
        public void OnDespawned()
        {
            _subscriptions.Clear();
        }

        public void Dispose()
        {
            _pool.Despawn(this);
        }

        private void BindImage(IObservable<Sprite> observable, Image image, string noImageColorId)
        {
            // With an observable, each emitted sprite replaces the image's sprite until the
            // subscription is cleared on despawn. Without one, the sprite is removed and the image
            // is tinted with the palette color for the given id.
            if (observable != null)
            {
                observable.Subscribe(sprite => image.sprite = sprite)
                          .AddTo(_subscriptions);
            }
            else
            {
                image.sprite = null;
                image.color = _colorPalette.GetColor(noImageColorId);
            }
        }

        /// <summary>
        /// Placeholder factory whose Create goes through the pool that the installer binds to it.
        /// </summary>
        [UsedImplicitly]
        public class Factory : PlaceholderFactory<NewsHeadline, NewsHeadlineView>{}
        [UsedImplicitly]
        public class Pool : MonoPoolableMemoryPool<NewsHeadline, IMemoryPool, NewsHeadlineView>{}
    }
}
