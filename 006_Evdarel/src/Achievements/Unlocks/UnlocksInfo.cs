/*
 * Tracks which superpowers (by name) and which superweapon types are unlocked. The constructor
 * seeds both sets from the initial lists in the data repository. Init adds those lists again plus
 * any mail unlocks, and UnlockAchievement adds one superpower and weapon pair at a time. The sets
 * only grow, and the counts include the initial entries.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using Evdarel.Data;
using Evdarel.Data.PersistentData;
using Evdarel.Rockets;
using Evdarel.Superweapons;
using JetBrains.Annotations;

namespace Evdarel.Achievements.Unlocks
{
    [UsedImplicitly]
    public sealed class UnlocksInfo : IUnlocksMonitor
    {
        private readonly HashSet<string> _unlockedSuperpowers;
        private readonly HashSet<WeaponType> _unlockedSuperweapons;
        private readonly string[] _initialSuperpowers;
        private readonly WeaponType[] _initialSuperweapons;
        private readonly IPersistentDataAccess<PersistentProgressionData> _dataAccess;
        private readonly IMailUnlockables _mailUnlockables;

        public event Action<string> SuperpowerUnlocked;

        public int UnlockedSuperweaponsCount => _unlockedSuperweapons.Count;
        public int UnlockedSuperpowersCount => _unlockedSuperpowers.Count;

        public UnlocksInfo(IDataRepositoryReader dataReader,
            IPersistentDataAccess<PersistentProgressionData> dataAccess, IMailUnlockables mailUnlockables)
        {
            _mailUnlockables = BlindAssertions.AssertNotNull(mailUnlockables);
            BlindAssertions.AssertNotNull(dataReader);
            _dataAccess = BlindAssertions.AssertNotNull(dataAccess);
            IReadOnlyList<string> initialValues =
                dataReader.Read("InitialValues", "InitialSuperpowers").Values;
            IReadOnlyList<string> superweaponInitialValues =
                dataReader.Read("InitialValues", "InitialSuperweapons").Values;

            _initialSuperpowers = new string[initialValues.Count];
            for (var i = 0; i < initialValues.Count; i++)
            {
                _initialSuperpowers[i] = initialValues[i];
            }

            _initialSuperweapons = new WeaponType[superweaponInitialValues.Count];
            for (var i = 0; i < superweaponInitialValues.Count; i++)
            {
                // Parsing ignores case. Any value that is not a WeaponType member stops
                // construction with an ArgumentException.
                if (!Enum.TryParse(superweaponInitialValues[i], true, out WeaponType weaponType))
                {
                    throw new ArgumentException("Unrecognized superweapon " + superweaponInitialValues[i]);
                }

                _initialSuperweapons[i] = weaponType;
            }

            // Seeding here lets the IsSuperpowerUnlocked and IsSuperweaponUnlocked checks answer
            // for the initial entries before Init runs.
            _unlockedSuperpowers = new HashSet<string>(_initialSuperpowers);
            _unlockedSuperweapons = new HashSet<WeaponType>(_initialSuperweapons);
        }

        public bool IsSuperpowerUnlocked(string superpowerName) =>
            _unlockedSuperpowers.Contains(superpowerName);

        public bool IsSuperweaponUnlocked(WeaponType superweapon) => _unlockedSuperweapons.Contains(superweapon);

        public void Init()
        {
            // UnionWith skips entries already present, so repeating the initial seed leaves the
            // sets unchanged.
            _unlockedSuperpowers.UnionWith(_initialSuperpowers);
            _unlockedSuperweapons.UnionWith(_initialSuperweapons);
            AddMailUnlocks();
        }

        /// <summary>
        /// The event fires only when the superpower is newly added and reportUnlocks is true; the
        /// weapon is always added silently. For example, with two initial superpowers, unlocking a
        /// binding for a third raises the event once and the count becomes 3. A second call with
        /// the same binding changes nothing.
        /// </summary>
        public void UnlockAchievement(SuperweaponBinding superweaponBinding, bool reportUnlocks)
        {
            if (_unlockedSuperpowers.Add(superweaponBinding.Superpower) && reportUnlocks)
            {
                SuperpowerUnlocked?.Invoke(superweaponBinding.Superpower);
            }
            _unlockedSuperweapons.Add(superweaponBinding.Superweapon);
        }

        public void AddMailUnlocks()
        {
            // Mail unlocks are added only once persisted progression records a submitted mail;
            // otherwise the sets stay as they are.
            if (!_dataAccess.Read().MailSubmitted)
            {
                return;
            }
            _unlockedSuperpowers.UnionWith(_mailUnlockables.SuperpowerNames);
            _unlockedSuperweapons.UnionWith(_mailUnlockables.SuperweaponsNames);
        }
    }
}
