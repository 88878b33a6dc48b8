/*
 * Holds the settings for a game about to start as reactive properties, together with save data,
 * and can fill the bot list with random opponents. These settings are the chosen superpower, the
 * enemy count, a hardcore flag, the chosen superweapons, bonus research and the bot setups. The
 * four-argument constructor builds every backing property and registers them through
 * RegisterDataStreams, so observers such as the presenter can fetch them by name. The injected
 * constructor chains to it, picks the first available superpower as the default and keeps the
 * services that SetRandomOpponents needs. SetRandomOpponents gives each bot a distinct superpower
 * other than the player's, plus a primary and a secondary superweapon chosen by
 * SelectSuperweaponsForAI.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Ralvevik.MVRP.Model;
using Evdarel.Rockets;
using Evdarel.Superpowers;
using Evdarel.Superweapons;
using Ralvevik.BlindUtilities.DebugUtilities;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

#endregion

namespace Evdarel.Game.Session
{
    [UsedImplicitly]
    public class GameSessionConfigModel : Model<GameSessionConfigModel>, IGameSessionConfig
    {
        private readonly SingleProperty<int> _selectedSuperpower;

        private readonly SuperweaponsBindingsRepository _superweaponsBindingsRepository;
        private readonly Achievements.Unlocks.IUnlocksMonitor _unlocksMonitor;
        private readonly ISuperpowersReader _superpowers;

        public int SelectedSuperpower
        {
            get => _selectedSuperpower.Value;
            set => _selectedSuperpower.Value = value;
        }

        #region Save

        public string GameSave { get; set; }
        public Vector3 CameraPosition { get; set; }

        [Inject]
        public GameSessionConfigModel(int id, int enemiesCount, IList<WeaponType> superweapons,
            IList<int> bonusResearch, ISuperpowersReader superpowersRepository, Achievements.Unlocks.IUnlocksMonitor unlocksMonitor,
            ISuperpowersReader superpowers, SuperweaponsBindingsRepository superweaponsBindingsRepository) : this(id, enemiesCount, superweapons, bonusResearch)
        {
            // This runs after the chained constructor has created _selectedSuperpower, so the
            // setter has a property to write to. FirstOrDefault yields 0 when no superpower is
            // available. This is the only use of superpowersRepository, which is separate from the
            // stored superpowers parameter.
            SelectedSuperpower = superpowersRepository.AvailableSuperpowers.Select(s => s.SuperpowerId).FirstOrDefault();
            
            _unlocksMonitor = BlindAssertions.AssertNotNull(unlocksMonitor);
            _superpowers = BlindAssertions.AssertNotNull(superpowers);
            _superweaponsBindingsRepository = BlindAssertions.AssertNotNull(superweaponsBindingsRepository);
        }


        #endregion

        #region BotSetup

        public void SetRandomOpponents()
        {
            var generatedBots = new List<RemotePlayerSetup>();

            // Candidates exclude the player's own superpower, and each pick removes its id, so no
            // two bots share a superpower. EnemiesCount must not exceed the number of candidates,
            // or a later pick indexes an empty list.
            var availableSuperpowerIds = _superpowers.AvailableSuperpowers
                .Select(s => s.SuperpowerId)
                .Where(s => s != SelectedSuperpower)
                .ToList();
            var availableSuperweapons = new List<SuperweaponBinding>(_superweaponsBindingsRepository.Bindings);
            // The superweapon pool keeps only bindings whose superpower is unlocked. It is shared
            // by every bot and never shrinks, so bots may draw the same secondary weapon.
            availableSuperweapons.RemoveAll(binding => !_unlocksMonitor.IsSuperpowerUnlocked(binding.Superpower));

            for (var i = 0; i < EnemiesCount; i++)
            {
                // The integer overload of Random.Range excludes its upper bound, so rand is always
                // a valid index into a non-empty list.
                var rand = UnityEngine.Random.Range(0, availableSuperpowerIds.Count);
                var superpowerId = availableSuperpowerIds[rand];
                availableSuperpowerIds.RemoveAt(rand);
                var superpowerData = _superpowers.GetById(superpowerId);

                var (weapon, secondaryWeapon) = SelectSuperweaponsForAI(superpowerData, availableSuperweapons);
                generatedBots.Add(new RemotePlayerSetup(superpowerId, weapon, secondaryWeapon));
            }

            // This goes through the BotsSetup setter, which builds a new collection property
            // rather than editing entries in place.
            BotsSetup = generatedBots;
        }

        /// <summary>
        /// The primary weapon is the superweapon bound to the bot's superpower name, and the
        /// secondary is a random pool entry. If that entry belongs to the bot's own superpower, the
        /// next entry is used instead, wrapping through Mod. For example, with 3 bindings and rand
        /// 1 matching, index 2 is taken. The pool must be non-empty.
        /// </summary>
        private (WeaponType PrimaryWeapon, WeaponType SecondaryWeapon) SelectSuperweaponsForAI(
            ISuperpowerData superpowerData, IReadOnlyList<SuperweaponBinding> availableSuperweapons)
        {
            var superSpecial = _superweaponsBindingsRepository.GetSuperweaponForSuperpower(superpowerData.Name);

            var rand = UnityEngine.Random.Range(0, availableSuperweapons.Count);
            var randomSuperweapon =
                availableSuperweapons[rand].Superpower == superpowerData.Name
                    ? availableSuperweapons[
                            Ralvevik.BlindUtilities.Science.BlindMath.Mod(rand + 1, availableSuperweapons.Count)
                        ]
                        .Superweapon
                    : availableSuperweapons[rand].Superweapon;


            return (superSpecial, randomSuperweapon);
        }

        #endregion

        #region Regular Model

        public int EnemiesCount
        {
            get => _enemiesCount.Value;
            set => _enemiesCount.Value = value;
        }

        public bool HardcoreMode
        {
            get => _hardcoreMode.Value;
            set => _hardcoreMode.Value = value;
        }

        public IList<WeaponType> SelectedSuperweapons
        {
            get => _selectedSuperweapons.Collection;
            // The setter hands the current collection and the new values to a fresh
            // CollectionProperty instead of assigning the list, which is why these backing fields
            // are not readonly.
            set => _selectedSuperweapons = new CollectionProperty<WeaponType>(_selectedSuperweapons.Collection, value);
        }

        public IList<int> BonusResearch
        {
            get => _bonusResearch.Collection;
            set => _bonusResearch = new CollectionProperty<int>(_bonusResearch.Collection, value);
        }

        public IList<RemotePlayerSetup> BotsSetup
        {
            get => _botsSetup.Collection;
            set => _botsSetup = new CollectionProperty<RemotePlayerSetup>(_botsSetup.Collection, value);
        }

        private CollectionProperty<WeaponType> _selectedSuperweapons;
        private CollectionProperty<int> _bonusResearch;
        private CollectionProperty<RemotePlayerSetup> _botsSetup;
        private readonly SingleProperty<int> _enemiesCount;
        private readonly SingleProperty<bool> _hardcoreMode;

        /// <summary>
        /// Every backing property is created before RegisterDataStreams(this) is called last.
        /// SelectedSuperpower and HardcoreMode start at their defaults, 0 and false.
        /// </summary>
        public GameSessionConfigModel(int id, int enemiesCount, IList<WeaponType> selectedSuperweapons,
            IList<int> bonusResearch) : base(id)
        {
            _selectedSuperpower = new SingleProperty<int>();
            _enemiesCount = new SingleProperty<int>(enemiesCount);
            _hardcoreMode = new SingleProperty<bool>();

            _selectedSuperweapons = new CollectionProperty<WeaponType>(selectedSuperweapons);
            _bonusResearch = new CollectionProperty<int>(bonusResearch);

            _botsSetup = new CollectionProperty<RemotePlayerSetup>();

            RegisterDataStreams(this);
        }


        #endregion
    }
}
