/*
 * Drives the superpower selection window by editing the shared session config. It cycles the
 * selected superpower, adjusts the enemy count, toggles hardcore mode and hands out random bonus
 * research after an ad. The enemy-count and hardcore commands have can-execute checks that read
 * the config and return false while no config exists. All three of those commands are told to
 * re-evaluate when a config is added to storage and after each enemy-count change. Switching
 * superpower or watching an ad first sets every bonus research slot to zero. Dispose unsubscribes
 * from the storage's Added event.
 */
using System;
using System.Collections.Generic;
using Evdarel.Achievements.Unlocks;
using Evdarel.Ads;
using Evdarel.Analytics.API;
using Evdarel.Data;
using Evdarel.Game.Session;
using Evdarel.Superpowers;
using Evdarel.Superpowers.View;
using JetBrains.Annotations;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.BlindUtilities.Science;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Storage;
using UnityEngine;

namespace Evdarel.Game.WindowControllers
{
    [UsedImplicitly]
    public sealed class SuperpowerSelectionController : IDisposable
    {
        private readonly StaticData _staticData;
        private readonly ISingletonStorage<IGameSessionConfig> _configStorage;
        private readonly IUnlocksMonitor _unlocksMonitor;
        private readonly IMailUnlockables _mailUnlockables;
        private readonly ISuperpowersReader _superpowersReader;
        /// <summary>
        /// Minimum enemy count at which hardcore mode may be on, read from the data repository.
        /// </summary>
        private readonly int _minHardcoreEnemiesCount;
        /// <summary>
        /// Number of bonus research points that one ad reward hands out.
        /// </summary>
        private readonly int _adsBonusResearchCount;
        private readonly Ralvevik.MVRP.Command.Command _increaseEnemyCountCommand;
        private readonly Ralvevik.MVRP.Command.Command _decreaseEnemyCountCommand;
        private readonly Ralvevik.MVRP.Command.Command _toggleHardcoreCommand;

        public SuperpowerSelectionController(SuperpowerSelectionWindow superpowerSelectionWindow,
            ISingletonStorage<IGameSessionConfig> configStorage, ISuperpowersReader superpowersReader,
            IUnlocksMonitor unlocksMonitor, IAdsCommandFactory adsCommandFactory, IMailUnlockables mailUnlockables,
            StaticData staticData, IDataRepositoryReader dataRepositoryReader)
        {
            _staticData = BlindAssertions.AssertNotNull(staticData);
            _configStorage = BlindAssertions.AssertNotNull(configStorage);
            _configStorage.Added += OnConfigCreated;
            _unlocksMonitor = BlindAssertions.AssertNotNull(unlocksMonitor);
            _mailUnlockables = BlindAssertions.AssertNotNull(mailUnlockables);
            _superpowersReader = BlindAssertions.AssertNotNull(superpowersReader);

            // Both settings are read once at construction, so later changes to the data are not
            // picked up here.
            _minHardcoreEnemiesCount = dataRepositoryReader.Read(" Superpowers", "Min Enemies Hardcore").GetInt();
            _adsBonusResearchCount = dataRepositoryReader.Read("Ads", "BonusResearchCount").GetInt();

            // These commands are kept in fields so NotifyEnemyCountChanged can refresh whether
            // each of them is enabled.
            _increaseEnemyCountCommand = new ConfigurableCommand(() => ChangeEnemyCount(1), () => CanChangeEnemyCount(1));
            _decreaseEnemyCountCommand = new ConfigurableCommand(() => ChangeEnemyCount(-1), () => CanChangeEnemyCount(-1));
            _toggleHardcoreCommand = new ConfigurableCommand(ToggleHardcoreMode, CanSetHardcore);
            
            superpowerSelectionWindow.NextSuperpowerCommand = new ConfigurableCommand(() => SwitchSuperpower(1));
            superpowerSelectionWindow.PreviousSuperpowerCommand = new ConfigurableCommand(() => SwitchSuperpower(-1));
            superpowerSelectionWindow.ToggleHardcoreModeCommand = _toggleHardcoreCommand;
            superpowerSelectionWindow.InitEnemyCountChanging(_increaseEnemyCountCommand, _decreaseEnemyCountCommand);

            // The bonus is applied in the ad's reward callback, through OnAdsWatched.
            superpowerSelectionWindow.WatchAdsCommand = adsCommandFactory.Create(AnalyticsEventID.PlayerWatchesAdsWonWithBonusResearch, new AdsCallbacks { AdsReward = OnAdsWatched});
            
        }

        public void Dispose()
        {
            _configStorage.Added -= OnConfigCreated;
        }

        private void OnAdsWatched()
        {
            // Earlier bonus research is wiped first, so watching another ad replaces the previous
            // bonus instead of adding to it.
            ClearBonusResearch();

            var bonusResearch = _configStorage.Value.BonusResearch;
            // Each point goes to an independently chosen random slot, so one slot can receive
            // several; for example, 3 points over 4 slots could give [0,2,0,1].
            for (int i = 0; i < _adsBonusResearchCount; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, bonusResearch.Count);
                bonusResearch[randomIndex] += 1;
            }
        }

        private void SwitchSuperpower(int offset)
        {
            IReadOnlyList<ISuperpowerData> availableSuperpowers = _superpowersReader.AvailableSuperpowers;
            // Finds the index of the current selection; if the selected id is not in the available
            // list, the selection stays unchanged, but bonus research is still cleared afterwards.
            for (int i = 0; i < availableSuperpowers.Count; i++)
            {
                if (availableSuperpowers[i].SuperpowerId == _configStorage.Value.SelectedSuperpower)
                {
                    int nextSelectableIndex = FindNextSelectableSuperpowerIndex(i, offset);

                    ISuperpowerData superpower = availableSuperpowers[nextSelectableIndex];
                    _configStorage.Value.SelectedSuperpower = superpower.SuperpowerId;
                    break;
                }
            }
            
            ClearBonusResearch();
        }

        /// <summary>
        /// Tries current+offset, current+2·offset and so on, each reduced by BlindMath.Mod against
        /// the count, and returns the first index whose superpower is unlocked or unlockable by
        /// mail. The starting value -1 makes sure the loop runs at least once. If the candidate
        /// reaches currentIndex before any match, the loop stops and currentIndex is returned,
        /// which keeps the current selection.
        /// </summary>
        private int FindNextSelectableSuperpowerIndex(int currentIndex, int offset)
        {
            int newIndex = -1;
            int superpowersCount = _superpowersReader.AvailableSuperpowers.Count;
            int i = 1;
            while (newIndex != currentIndex)
            {
                newIndex = BlindMath.Mod(currentIndex + i * offset, superpowersCount);
                var superpowerName = _superpowersReader.AvailableSuperpowers[newIndex].Name;
                if (_unlocksMonitor.IsSuperpowerUnlocked(superpowerName) || _mailUnlockables.IsSuperpowerUnlockableByMail(superpowerName))
                {
                    return newIndex;
                }

                i++;
            }

            return newIndex;
        }

        private void ChangeEnemyCount(int delta)
        {
            _configStorage.Value.EnemiesCount += delta;
            // Hardcore stays on only if the new count still meets the hardcore minimum; &= can
            // switch it off but never on.
            _configStorage.Value.HardcoreMode &= CanSetHardcore();
            NotifyEnemyCountChanged();
        }

        private void ClearBonusResearch()
        {
            var bonusResearch = _configStorage.Value.BonusResearch;
            for (int i = 0; i < bonusResearch.Count; i++)
            {
                bonusResearch[i] = 0;
            }
        }

        private void NotifyEnemyCountChanged()
        {
            _increaseEnemyCountCommand.NotifyCanExecuteChanged();
            _decreaseEnemyCountCommand.NotifyCanExecuteChanged();
            _toggleHardcoreCommand.NotifyCanExecuteChanged();
        }

        private bool CanChangeEnemyCount(int delta)
        {
            // A config may not exist yet, so the commands stay disabled instead of reading from a
            // null config; OnConfigCreated refreshes them later.
            if (_configStorage.Value == null)
            {
                return false;
            }

            // The upper bound is the smaller of the unlocked superpower count plus 2 and the
            // static maximum; for example, 3 unlocked with a maximum of 8 gives a cap of 5, so
            // increasing from 5 is disabled.
            int newEnemiesCount = _configStorage.Value.EnemiesCount + delta;
            return newEnemiesCount >= _staticData.MinEnemiesCount &&
            newEnemiesCount <= Mathf.Min(_unlocksMonitor.UnlockedSuperpowersCount + 2,
                    _staticData.MaxEnemiesCount);
        }

        /// <summary>
        /// Guards against a missing config just as CanChangeEnemyCount does; this also serves as
        /// the filter that ChangeEnemyCount applies to the hardcore flag.
        /// </summary>
        private bool CanSetHardcore() => _configStorage.Value != null &&
                                         _configStorage.Value.EnemiesCount >= _minHardcoreEnemiesCount;

        /// <summary>
        /// Does no check of its own and relies on the command's CanSetHardcore check to keep
        /// hardcore from being turned on below the minimum.
        /// </summary>
        private void ToggleHardcoreMode() => _configStorage.Value.HardcoreMode = !_configStorage.Value.HardcoreMode;

        private void OnConfigCreated(IGameSessionConfig sessionConfig)
        {
            // Refreshes the commands once a config exists, so their null-guarded checks can turn
            // true.
            NotifyEnemyCountChanged();
        }
    }
}
