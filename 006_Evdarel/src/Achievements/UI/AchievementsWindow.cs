/*
 * Shows overall achievement progress and a categorized list, rebuilt each time the window
 * hierarchy changes. OnHierarchyChanged sets the bar and the percent text and empties
 * _itemsParent. Pooled items and headers go back to their pools, and anything else is destroyed.
 * It then lays out, for each category, a header, its items and a spacer. The injected Init
 * supplies the pools and must run before the first rebuild.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.UiSystem.Window;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.Achievements.UI
{
    public sealed class AchievementsWindow : WindowController
    {
        [SerializeField]
        private Transform _itemsParent;

        [SerializeField]
        private Transform _spacerPrefab;

        [SerializeField]
        private Image _progressBar;

        [SerializeField]
        private LocalizedString _progressTerm;

        [SerializeField]
        private TMPro.TMP_Text _progressText;

        private IAchievementsListProvider _achievementsListProvider;
        private AchievementUIItem.Pool _itemsPool;
        private AchievementHeader.Pool _headersPool;

        [Inject]
        private void Init(IAchievementsListProvider achievementsListProvider, AchievementUIItem.Pool itemsPool,
            AchievementHeader.Pool headersPool)
        {
            _headersPool = BlindAssertions.AssertNotNull(headersPool);
            _itemsPool = BlindAssertions.AssertNotNull(itemsPool);
            _achievementsListProvider = BlindAssertions.AssertNotNull(achievementsListProvider);
        }
        
        protected override void OnHierarchyChanged()
        {
            base.OnHierarchyChanged();
            
            var achievementsProgress = _achievementsListProvider.AchievementsProgress;
            _progressBar.fillAmount = achievementsProgress;
            // Progress is a fraction from 0 to 1. For example, 0.456 becomes 46 and is inserted
            // into the localized format string.
            _progressText.text =
                string.Format(_progressTerm.ToString(), Mathf.RoundToInt(achievementsProgress * 100));
            
            // The loop always takes child 0, so every pass must remove that child from
            // _itemsParent or the loop never ends. Despawned pool items must leave the parent too.
            while (_itemsParent.childCount > 0)
            {
                Transform child = _itemsParent.GetChild(0);
                if (!TryDespawnItem(child, _itemsPool) &&
                    !TryDespawnItem(child, _headersPool))
                {
                    // Destroy is deferred to the end of the frame, so detaching first lowers
                    // childCount immediately.
                    child.SetParent(null);
                    Destroy(child.gameObject);
                }
            }

            foreach (var keyValuePair in _achievementsListProvider.CategorizedAchievements)
            {
                AchievementHeader header = _headersPool.Spawn();
                header.transform.SetParent(_itemsParent, false);
                header.Initialize(keyValuePair.Key);
                
                for (var index = 0; index < keyValuePair.Value.Count; index++)
                {
                    AchievementInfo achievementInfo = keyValuePair.Value[index];
                    AchievementUIItem item = _itemsPool.Spawn();
                    item.transform.SetParent(_itemsParent, false);
                    item.Initialize(achievementInfo);
                }

                // Spacers are instantiated rather than pooled, so the next rebuild destroys them
                // in the loop above.
                Instantiate(_spacerPrefab, _itemsParent, false);
            }
        }

        /// <summary>
        /// Returns false when the object has no TItem component, which lets the caller try the next
        /// pool.
        /// </summary>
        private static bool TryDespawnItem<TItem>(Transform transform, IDespawnableMemoryPool<TItem> pool)
            where TItem : MonoBehaviour
        {
            if (!transform.TryGetComponent(out TItem item))
            {
                return false;
            }

            pool.Despawn(item);
            return true;
        }
    }
}
