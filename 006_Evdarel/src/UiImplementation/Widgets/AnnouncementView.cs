/*
 * Shows one announcement at a time. It fills the header, icon and message, plays an optional sound
 * and starts the text reveal. Only after the reveal raises Finished does it join the update loop
 * to hold and then fade. OnUpdate drives the fade, and at the end it hides the group, calls the
 * finished callback and leaves the loop.
 */
using System;
using Evdarel.Audio.SFX;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.UITools;
using JetBrains.Annotations;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.UiImplementation.Widgets
{
    public sealed class AnnouncementView : MonoBehaviour, IUpdateable
    {
        [SerializeField] private CanvasGroup _group;
        [SerializeField] private TMP_Text _header;
        [SerializeField] private TMP_Text _content;
        [SerializeField] private TextReveal _textReveal;
        [SerializeField] private Image _icon;
        [SerializeField] private float _pauseTime;
        [SerializeField] private float _fadeTime;

        private ISFXFactory _sfxFactory;
        private IObservable<Unit> _textRevealObservable;
        private ILoopManager _loopManager;

        private float _currentTime;
        private Action _pendingCallback;
        private IDisposable _subscription;

        public int UpdatePriority => 0;

        [Inject]
        [UsedImplicitly]
        private void Init(ILoopManager loopManager, ISFXFactory sfxFactory)
        {
            _loopManager = loopManager.AssertNotNull();
            _sfxFactory = sfxFactory.AssertNotNull();
        }

        public void ShowAnnouncement(Announcements.AnnouncementPresentationData data, Action finishedCallback)
        {
            // Cancels any announcement still in progress; its callback is replaced without being
            // called.
            _subscription?.Dispose();
            _loopManager.UnsubscribeTimeDependant(this);

            _pendingCallback = finishedCallback;

            if (data.Sound != null)
                _sfxFactory.GetSFX(data.Sound, false).Play();

            _currentTime = 0;
            _group.alpha = 1;
            _header.text = data.Header;
            _icon.sprite = data.Icon;
            _icon.color = data.IconColor;
            _content.text = data.Message;
            // Subscribed before RevealText is called, so a Finished raised during that call is
            // still caught.
            _subscription = _textRevealObservable.Subscribe(_ => _loopManager.SubscribeTimeDependant(this));
            _textReveal.RevealText();
        }

        public void Clear()
        {
            _group.alpha = 0;
            _loopManager.UnsubscribeTimeDependant(this);
            _subscription?.Dispose();
            _subscription = null;
        }

        public void OnUpdate(float deltaTime)
        {
            // Example with pause 2 and fade 1: alpha stays 1 until 2 s and is 0.5 at 2.5 s. At 3 s
            // or later the view hides and the callback runs.
            if (_currentTime >= _fadeTime + _pauseTime)
            {
                _group.alpha = 0;
                _pendingCallback();
                _loopManager.UnsubscribeTimeDependant(this);
                return;
            }

            if (_currentTime > _pauseTime)
            {
                _group.alpha = 1 - (_currentTime - _pauseTime) / _fadeTime;
            }

            // Time advances after the checks, so the first update sees zero.
            _currentTime += deltaTime;
        }

        private void Awake()
        {
            _group.alpha = 0;
            // Each subscription adds its own handler to Finished, and disposing it removes that
            // handler.
            _textRevealObservable = Observable.FromEvent(action => _textReveal.Finished += action,
                                                         action => _textReveal.Finished -= action);
        }

        private void OnDestroy()
        {
            // The null check covers destruction before injection has run.
            _loopManager?.UnsubscribeTimeDependant(this);
            _subscription?.Dispose();
            _subscription = null;
        }
    }
}
