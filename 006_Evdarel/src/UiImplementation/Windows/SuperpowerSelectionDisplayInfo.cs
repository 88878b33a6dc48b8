/*
 * Keeps a list of display entries for selection screens, one per available superpower. The list is
 * built in the constructor and rebuilt from scratch on each ProgressionUpdated event. Each entry
 * combines id, name, difficulty, initial research levels, unlock state, achievements and
 * mail-unlockability. Dispose detaches the handler, and without it the notifier keeps triggering
 * rebuilds.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Achievements;
using Evdarel.Achievements.Unlocks;
using Evdarel.Data;
using Evdarel.Data.PersistentData;
using Evdarel.Progression;
using Evdarel.Superpowers;
using JetBrains.Annotations;

namespace Evdarel.UiImplementation.Windows
{
    [UsedImplicitly]
    public sealed class SuperpowerSelectionDisplayInfo : IDisposable
    { 
        /// <summary>
        /// This is the same list object that is rebuilt, so a caller holding it sees its contents
        /// change after each update.
        /// </summary>
        public IReadOnlyList<SuperpowerDisplayInfo> Items => _items;

        private readonly IProgressionNotifier _progressionNotifier;
        private readonly ISuperpowerAchievementsProvider _superpowerAchievementsProvider;
        private readonly ISuperpowersReader _superpowersReader;
        private readonly IUnlocksMonitor _unlocksMonitor;
        private readonly IMailUnlockables _mailUnlockables;
        private readonly IPersistentDataAccess<PersistentProgressionData> _dataAccess;
        private readonly List<SuperpowerDisplayInfo> _items;

        public SuperpowerSelectionDisplayInfo(ISuperpowersReader superpowersReader, IUnlocksMonitor unlocksMonitor, IMailUnlockables mailUnlockables, IProgressionNotifier progressionNotifier,  ISuperpowerAchievementsProvider superpowerAchievementsProvider, IPersistentDataAccess<PersistentProgressionData> dataAccess)
        {
            _superpowersReader = superpowersReader.AssertNotNull();
            _unlocksMonitor = unlocksMonitor.AssertNotNull();
            _mailUnlockables = mailUnlockables.AssertNotNull();
            _dataAccess = dataAccess.AssertNotNull();

            _items = new List<SuperpowerDisplayInfo>();

            _progressionNotifier = progressionNotifier;
            _progressionNotifier.ProgressionUpdated += UpdateDisplayInfo;

            _superpowerAchievementsProvider = superpowerAchievementsProvider;
            // Initial build, which needs every field above, including the achievements provider
            // assigned just before.
            UpdateDisplayInfo();
        }

        public SuperpowerDisplayInfo GetBySuperpowerId(int superpowerId)
        {
            // Linear search that returns the default value when no entry has that id.
            return _items.Find(info => info.Id == superpowerId);
        }
        
        public void Dispose()
        {
            _progressionNotifier.ProgressionUpdated -= UpdateDisplayInfo;
        }

        private void UpdateDisplayInfo()
        {
            // Clearing first stops entries piling up across rebuilds, so the count always equals
            // AvailableSuperpowers.Count.
            _items.Clear();
            for (var i = 0; i < _superpowersReader.AvailableSuperpowers.Count; i++)
            {
                var superpower = _superpowersReader.AvailableSuperpowers[i];

                var id = superpower.SuperpowerId;
                var name = superpower.Name;
                var researchSubjectsId = _superpowersReader.ResearchPaths;
                // Element j lines up with ResearchPaths[j], so three paths give a three-element
                // array in path order.
                var initialResearchLevels = new int[researchSubjectsId.Count];

                for (var j = 0; j < researchSubjectsId.Count; j++)
                {
                    initialResearchLevels[j] = superpower.GetInitialResearchLevel(_superpowersReader.ResearchPaths[j]);
                }

                var isAvailable = _unlocksMonitor.IsSuperpowerUnlocked(superpower.Name);

                var achievements = _superpowerAchievementsProvider.GetAchievementsPerSuperpower(name);

                _items.Add(new SuperpowerDisplayInfo(id, name, initialResearchLevels, isAvailable, achievements, superpower.Difficulty, _mailUnlockables.IsSuperpowerUnlockableByMail(name), _dataAccess));
            }
        }
    }
    
}
