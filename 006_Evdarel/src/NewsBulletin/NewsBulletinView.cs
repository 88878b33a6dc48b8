/*
 * Shows a list of news headlines fetched from the injected provider in the current localization
 * language. Awake does the first load and subscribes the parameterless Refresh to localization
 * changes. A refresh disposes every spawned view, which returns it to its pool, and then fetches
 * again from offset zero. LoadMore instead appends, starting at the count already shown. Views
 * come from the pooled factory, are reparented under the items parent and are tracked in a list so
 * they can be returned later.
 */
namespace Evdarel.NewsBulletin
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Ralvevik.BlindUtilities.DebugUtilities;
    using I2.Loc;
    using UnityEngine.UI;
    using UnityEngine;
    using Zenject;

    public sealed class NewsBulletinView : MonoBehaviour
    {
        [SerializeField] private RectTransform _itemsParent;
        [SerializeField] private VerticalLayoutGroup _layoutGroup;

        private INewsProvider _newsProvider;
        private IFactory<NewsHeadline, NewsHeadlineView> _headlinesFactory;

        /// <summary>
        /// Spawned views in display order. The list's count is the offset LoadMore fetches from.
        /// </summary>
        private List<NewsHeadlineView> _spawnedHeadlines;
        
        [Inject]
        private void Init(INewsProvider newsProvider, NewsHeadlineView.Factory headlinesFactory)
        {
            _newsProvider = newsProvider.AssertNotNull(nameof(newsProvider));
            _headlinesFactory = headlinesFactory.AssertNotNull(nameof(headlinesFactory));
        }

        private void Awake()
        {
            _spawnedHeadlines = new List<NewsHeadlineView>();
            
            // subscribe to local changes so headlines are loaded again after localization change
            Refresh(LocalizationManager.CurrentLanguageCode);
            // This resolves to the parameterless Refresh, which reads the language code again each
            // time the event fires.
            LocalizationManager.OnLocalizeEvent += Refresh;
        }

        public void Refresh()
        {
            Refresh(LocalizationManager.CurrentLanguageCode);
        }

        public async Task Refresh(string languageCode)
        {
            ClearHeadlines();
            await SpawnHeadlinesStartingFrom(0, languageCode);
        }

        public async Task LoadMore(string languageCode)
        {
            await SpawnHeadlinesStartingFrom(_spawnedHeadlines.Count, languageCode);
        }

        private async Task SpawnHeadlinesStartingFrom(int offset, string languageCode)
        {
            // params: offset & number of headlines to fetch
            var headlines = await _newsProvider.FetchHeadlines(offset, 99, languageCode);

            // Each fetch requests 99 headlines. For example, LoadMore with 5 headlines shown
            // fetches from offset 5.
            for (int i = 0; i < headlines.Count; ++i)
            {
                var headline = _headlinesFactory.Create(headlines[i]);
                // With worldPositionStays set to false, the view keeps its local layout values
                // instead of compensating for the pool parent's transform. Scale is also reset to
                // one.
                headline.transform.SetParent(_itemsParent, false);
                headline.transform.localScale = Vector3.one;
                _spawnedHeadlines.Add(headline);
            }
            
            // The layout is rebuilt now so new items get their sizes this frame. Toggling the
            // layout group off and on makes it recalculate again.
            LayoutRebuilder.ForceRebuildLayoutImmediate(_itemsParent);

            _layoutGroup.enabled = false;
            _layoutGroup.enabled = true;
        }

        private void ClearHeadlines()
        {
            // Walks backwards so RemoveAt never shifts items not yet visited. Each view's Dispose
            // despawns it into its pool.
            for (int i = _spawnedHeadlines.Count - 1; i >= 0; --i)
            {
                var view = _spawnedHeadlines[i];
                _spawnedHeadlines.RemoveAt(i);
                view.Dispose();
            }
        }

        private void OnDestroy()
        {
            // Removes the same method group so the static event stops calling this destroyed view.
            LocalizationManager.OnLocalizeEvent -= Refresh;
        }
    }
}
