/*
 * Lets the player pick two superweapons into the session config's SelectedSuperweapons list, and
 * starts the game once both slots are filled. Picking a weapon that is already in a slot empties
 * that slot; picking a new weapon fills the first empty slot, but only while a slot is free.
 * Watching an ad grants random weapons, preferring locked ones, and keeps them in
 * _adsUnlockedWeapons. Those weapons count as unlocked for the window and also replace the current
 * selection. Clearing the selection also drops the ad grants.
 */
using System.Collections.Generic;
using System.Linq;
using Evdarel.Achievements.Unlocks;
using Evdarel.Ads;
using Evdarel.Analytics.API;
using Evdarel.Application;
using Evdarel.MelbeLor.MenuCamera;
using Evdarel.Game.Session;
using Evdarel.Rockets;
using Evdarel.Superweapons;
using Evdarel.UiImplementation.Windows;
using JetBrains.Annotations;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Storage;
using UnityEngine;

namespace Evdarel.Game.WindowControllers
{
    [UsedImplicitly]public sealed class SuperweaponSelectionController
    {
        private readonly IApplicationController _applicationController;
        private readonly IUnlocksMonitor _unlocksMonitor;
        private readonly CameraData _cameraData;
        private readonly ISingletonStorage<IGameSessionConfig> _configStorage;
        /// <summary>
        /// Weapons granted by the most recent ad; the list is emptied by a new ad or by clearing
        /// the selection.
        /// </summary>
        private readonly List<WeaponType> _adsUnlockedWeapons = new List<WeaponType>();
        private readonly ICommand<WeaponType> _selectSuperweaponCommand;
        private readonly SuperweaponSelectionWindow _superweaponSelectionWindow;
        private readonly SuperweaponsBindingsRepository _superweaponsBindingsRepository;

        /// <summary>
        /// Reads the config from storage on every access; the code indexes slots 0 and 1, so the
        /// list must hold at least two entries.
        /// </summary>
        private IList<WeaponType> SelectedSuperweapons => _configStorage.Value.SelectedSuperweapons;

        public SuperweaponSelectionController(SuperweaponSelectionWindow superweaponSelectionWindow,
            ISingletonStorage<IGameSessionConfig> configStorage,
            IApplicationController applicationController, IAdsCommandFactory adsCommandFactory,
            IUnlocksMonitor unlocksMonitor, SuperweaponsBindingsRepository superweaponsBindingsRepository,
            CameraData cameraData)
        {
            _applicationController = BlindAssertions.AssertNotNull(applicationController);
            _unlocksMonitor = BlindAssertions.AssertNotNull(unlocksMonitor);
            _cameraData = BlindAssertions.AssertNotNull(cameraData);
            _configStorage = BlindAssertions.AssertNotNull(configStorage);
            _superweaponsBindingsRepository = BlindAssertions.AssertNotNull(superweaponsBindingsRepository);
            _superweaponSelectionWindow = superweaponSelectionWindow;

            // AreBothSuperweaponsSelected is the can-execute check, so Proceed is only available
            // with both slots filled.
            _superweaponSelectionWindow.ProceedCommand =
                new ConfigurableCommand(StartGame, AreBothSuperweaponsSelected);
            _superweaponSelectionWindow.ClearSuperweaponsCommand = new ConfigurableCommand(ClearSuperweapons);
            _selectSuperweaponCommand = new ConfigurableCommand<WeaponType>(SelectSuperweapon);

            _superweaponSelectionWindow.WatchAdsCommand =
                adsCommandFactory.Create(AnalyticsEventID.PlayerWatchesAdsWonWithBonusWeapon, new AdsCallbacks { AdsReward = OnAdsWatched });

            InitSuperweaponsSelection();
        }

        private void InitSuperweaponsSelection()
        {
            // Passes IsSuperweaponUnlocked as the window's unlock predicate, so weapons granted by
            // an ad count as unlocked alongside those tracked by the unlocks monitor.
            _superweaponSelectionWindow.InitWeaponsSelection(_selectSuperweaponCommand, IsSuperweaponUnlocked);
        }

        private bool IsSuperweaponUnlocked(WeaponType weaponType) =>
            _unlocksMonitor.IsSuperweaponUnlocked(weaponType) || _adsUnlockedWeapons.Contains(weaponType);

        private void StartGame()
        {
            // Camera position and random opponents are filled in just before the hand-off; the
            // config is then disposed, so StartGame has to take what it needs from it during the
            // call.
            _configStorage.Value.CameraPosition = _cameraData.CameraTransform.position;
            _configStorage.Value.SetRandomOpponents();
            _applicationController.StartGame(_configStorage.Value);
            _configStorage.Value.Dispose();
        }

        private void SelectSuperweapon(WeaponType weapon)
        {
            // Picking a weapon that is already selected deselects it by switching its slot to
            // None.
            if (SelectedSuperweapons[0] == weapon || SelectedSuperweapons[1] == weapon)
            {
                SwitchWeaponTo(weapon, WeaponType.None);
            }
            else if (!AreBothSuperweaponsSelected())
            {
                SwitchWeaponTo(WeaponType.None, weapon);
            }
        }

        private void OnAdsWatched()
        {
            _adsUnlockedWeapons.Clear();

            // Splits all bound superweapons into locked and unlocked according to the unlocks
            // monitor.
            List<WeaponType> lockedWeapons = new List<WeaponType>(_superweaponsBindingsRepository.Bindings
                .Select(b => b.Superweapon).Where(w => !_unlocksMonitor.IsSuperweaponUnlocked(w)));
            List<WeaponType> unlockedWeapons = new List<WeaponType>(_superweaponsBindingsRepository.Bindings
                .Select(b => b.Superweapon).Where(w => _unlocksMonitor.IsSuperweaponUnlocked(w)));

            for (int i = 0; i < SelectedSuperweapons.Count; i++)
            {
                // Draws from the locked weapons while any remain, then from the unlocked ones, and
                // each pick is removed from its list so nothing repeats; for example, with one
                // locked weapon A and two slots, the picks are A and then a random unlocked
                // weapon.
                List<WeaponType> weaponsList = lockedWeapons.Count > 0 ? lockedWeapons : unlockedWeapons;
                int randomIndex = Random.Range(0, weaponsList.Count);
                _adsUnlockedWeapons.Add(weaponsList[randomIndex]);
                weaponsList.RemoveAt(randomIndex);
            }
            
            // Re-initialises the window so it applies the unlock predicate again with the new ad
            // grants.
            InitSuperweaponsSelection();

            for (int i = 0; i < _adsUnlockedWeapons.Count; i++)
            {
                // Overwrites the current selection with the ad picks, which replaces any choice
                // the player made by hand.
                SelectedSuperweapons[i] = _adsUnlockedWeapons[i];
            }
        }

        private void SwitchWeaponTo(WeaponType weapon, WeaponType to)
        {
            // Replaces only the first slot that holds weapon; the break keeps a None-to-weapon
            // switch from filling both empty slots.
            for (int i = 0; i < SelectedSuperweapons.Count; i++)
            {
                if (SelectedSuperweapons[i] == weapon)
                {
                    SelectedSuperweapons[i] = to;
                    break;
                }
            }
        }

        private bool AreBothSuperweaponsSelected() =>
            SelectedSuperweapons[0] != WeaponType.None &&
            SelectedSuperweapons[1] != WeaponType.None;

        private void ClearSuperweapons()
        {
            SelectedSuperweapons[0] = WeaponType.None;
            SelectedSuperweapons[1] = WeaponType.None;
            // The ad grants are dropped together with the selection, so afterwards those weapons
            // count as unlocked only if the unlocks monitor reports them.
            _adsUnlockedWeapons.Clear();
        }
    }
}
