/*
 * Design data for achievements that is queried by index or by superpower name. The lists are
 * exposed read-only, and category names are found by category. The conquer requirement and its
 * unlock binding are both found by matching the superpower name against the conquer list.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

namespace Evdarel.Achievements
{
    /// <summary>
    /// Design asset with every achievement, the requirement lists its indices point into and the
    /// category names.
    /// </summary>
    [CreateAssetMenu(menuName = "FS/Achievements/Database")]
    public sealed class AchievementDatabase : ScriptableObject, IAchievementsDatabase
    {
        [SerializeField] private List<AchievementDescription> _descriptions = new List<AchievementDescription>();
        [SerializeField] private List<PlayMatchesRequirement> _winAchievements = new List<PlayMatchesRequirement>();
        [SerializeField] private List<int> _winAgainstAchievements = new List<int>();
        [SerializeField] private List<ConquerRequirement> _conquerAchievements = new List<ConquerRequirement>();
        /// <summary>
        /// Each entry links an achievement index, a type plus a position in that type's requirement
        /// list, to a superweapon binding index.
        /// </summary>
        [SerializeField] private List<UnlockCriteria> _unlockAchievements = new List<UnlockCriteria>();
        [SerializeField] private List<AchievementCategoryLocalization> _categories = new List<AchievementCategoryLocalization>();

        public IReadOnlyList<AchievementDescription> Descriptions => _descriptions;
        public IReadOnlyList<PlayMatchesRequirement> WinAchievements => _winAchievements;
        public IReadOnlyList<int> WinAgainstAchievements => _winAgainstAchievements;
        public IReadOnlyList<ConquerRequirement> ConquerAchievements => _conquerAchievements;
        public IReadOnlyList<UnlockCriteria> UnlockAchievements => _unlockAchievements;

        /// <summary>
        /// Takes the first entry with the category; any later duplicate is never read.
        /// </summary>
        public LocalizedString GetLocalizedCategoryName(AchievementCategory category) =>
            _categories.Find(c => c.Category == category).Localization;

        public bool TryGetConquerRequirement(string superpowerName, out ConquerRequirement requirement)
        {
            // The first match wins. With no match, requirement is the default value and false is
            // returned.
            int i = _conquerAchievements.FindIndex(r => r.SuperpowerName == superpowerName);
            requirement = i >= 0 ? _conquerAchievements[i] : default;
            return i >= 0;
        }

        /// <summary>
        /// The superweapon binding unlocked by the superpower's conquer achievement; -1 if none.
        /// </summary>
        public int GetBindingIndexForSuperpowerConquer(string superpowerName)
        {
            // dataIndex is the requirement's position, which is what an unlock entry stores as
            // DataIndex for ConquerCountries. For example, a name third in the list gives 2, and
            // the ConquerCountries entry with DataIndex 2 supplies the binding. An unknown name
            // gives -1, which matches only an entry whose DataIndex is -1.
            int dataIndex = _conquerAchievements.FindIndex(r => r.SuperpowerName == superpowerName);
            int i = _unlockAchievements.FindIndex(u =>
                u.Index.Type == AchievementType.ConquerCountries && u.Index.DataIndex == dataIndex);
            // With no unlock entry, -1 is returned.
            return i >= 0 ? _unlockAchievements[i].SuperweaponBindingIndex : -1;
        }
    }
}
