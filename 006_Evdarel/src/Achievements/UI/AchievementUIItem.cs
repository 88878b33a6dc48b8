/*
 * Pooled UI row for one achievement. Initialize sets the localized title, dims it to
 * _inactiveAlpha when locked and shows the unlocked icon only when unlocked.
 */
using TMPro;
using UnityEngine;
using Zenject;

namespace Evdarel.Achievements.UI
{
    public sealed class AchievementUIItem : MonoBehaviour
    {
        [SerializeField]
        private TMP_Text _text;

        [SerializeField]
        private GameObject _unlockedIconHolder;

        /// <summary>
        /// Text alpha for locked achievements, limited to 0–1 in the inspector; unlocked ones use
        /// 1.
        /// </summary>
        [SerializeField]
        [Range(0, 1)]
        private float _inactiveAlpha;

        public void Initialize(AchievementInfo achievementInfo)
        {
            _text.text = achievementInfo.TitleLoc.ToString();
            _text.alpha = achievementInfo.IsUnlocked ? 1 : _inactiveAlpha;
            _unlockedIconHolder.SetActive(achievementInfo.IsUnlocked);
        }

        public class Pool : MonoMemoryPool<AchievementUIItem>
        {
        }
    }
}
