/*
 * Loads rocket, offender and defender rows from the data repository once at injection and serves
 * them through lookups keyed by weapon type. ForEachRocket walks each table's instance ids, turns
 * each id into a WeaponType and skips ids that fail to parse. This means row ids have to match
 * WeaponType names. Offender and defender rows fall back to the OffensiveRocket trajectory when
 * their Trajectory cell does not parse. The Get methods index the dictionaries directly and throw
 * for unknown types, which the Is methods let callers check first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvevik.DataManagement;
using Evdarel.Rockets.Defenders;
using Evdarel.Rockets.Offenders;
using Evdarel.Trajectories;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Rockets.Data
{
    [UsedImplicitly]
    public sealed class RocketsRepository : IRocketsRepository, IOffendersRepository, IDefendersRepository
    {
        private RocketStaticData[] _rockets;
        private Dictionary<WeaponType, RocketStaticData> _lookup;
        private Dictionary<WeaponType, OffenderData> _offendersLookup;
        private Dictionary<WeaponType, DefenderData> _defendersLookup;

        /// <summary>
        /// Zenject calls this after construction. Every lookup is null until it runs. Each parse
        /// step fills its own dictionary from its own table.
        /// </summary>
        [Inject]
        public void Init(IDataRepositoryReader reader)
        {
            ParseStaticData(reader);
            ParseOffendersData(reader);
            ParseDefendersData(reader);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a type with no valid row in the Rockets table.
        /// </summary>
        public RocketStaticData GetByType(WeaponType type) =>
            _lookup[type];

        #region Offenders

        public OffenderData GetOffenderData(WeaponType type) =>
            _offendersLookup[type];

        /// <summary>
        /// Lets callers test before GetOffenderData, which throws on a missing type.
        /// </summary>
        public bool IsOffender(WeaponType type) => _offendersLookup.ContainsKey(type);

        #endregion

        #region Defenders

        public DefenderData GetDefenderData(WeaponType type) => _defendersLookup[type];

        public bool IsDefender(WeaponType type) => _defendersLookup.ContainsKey(type);

        #endregion

        private void ParseStaticData(IDataRepositoryReader reader)
        {
            var rockets = new List<RocketStaticData>();
            ForEachRocket(reader, "Rockets", (id, rocketType) =>
            {
                // Takes the first value of the LocKey cell as the localization key.
                var locKey = reader.Read("Rockets", id, "LocKey").Values[0];
                var buildTime = reader.Read("Rockets", id, "BuildTime").GetFloatArray().ToArray();
                var cooldown = reader.Read("Rockets", id, "Cooldown").GetFloat();
                rockets.Add(new RocketStaticData(rocketType, locKey, buildTime, cooldown));
            });

            _rockets = rockets.ToArray();
            // ToDictionary throws ArgumentException if two rows parse to the same weapon type.
            // WeaponTypeComparer supplies the key equality.
            _lookup = _rockets.ToDictionary(k => k.Type, WeaponTypeComparer.Instance);
        }

        private void ParseOffendersData(IDataRepositoryReader reader)
        {
            _offendersLookup = new Dictionary<WeaponType, OffenderData>(WeaponTypeComparer.Instance);
            ForEachRocket(reader, "Offenders", (id, rocketType) =>
            {
                var trajectory = reader.Read("Offenders", id, "Trajectory").ToString();

                // The parse ignores case. An unparseable name logs an error and uses
                // OffensiveRocket, so the row is still loaded.
                if (!Enum.TryParse(trajectory, true, out TrajectoryType trajectoryType))
                {
                    trajectoryType = TrajectoryType.OffensiveRocket;
                    BlindLog.Error($"No valid trajectory type specified for offender: {rocketType}. Trajectory type: {trajectory}!");
                }

                var hitPoints = reader.Read("Offenders", id, "HitPoints").GetInt();
                var minGlobeRange = reader.Read("Offenders", id, "MinGlobeRange").GetFloat();
                // MaxGlobeRange and DeliveryTime are read as arrays, unlike the scalar fields
                // beside them.
                var maxGlobeRange = reader.Read("Offenders", id, "MaxGlobeRange").GetFloatArray().ToArray();
                var deliveryTime = reader.Read("Offenders", id, "DeliveryTime").GetFloatArray().ToArray();
                var impactRatio = reader.Read("Offenders", id, "ImpactRatio").GetFloat();
                var evadeChance = reader.Read("Offenders", id, "EvadeChance").GetFloat();
                var countryDamage = reader.Read("Offenders", id, "CountryDamage").GetFloat();

                var data = new OffenderData(rocketType, trajectoryType, hitPoints, minGlobeRange, maxGlobeRange, deliveryTime, impactRatio, evadeChance, countryDamage);
                // Dictionary.Add throws on a duplicate weapon type in the Offenders table.
                _offendersLookup.Add(rocketType, data);
            });
        }

        private void ParseDefendersData(IDataRepositoryReader reader)
        {
            _defendersLookup = new Dictionary<WeaponType, DefenderData>(WeaponTypeComparer.Instance);
            ForEachRocket(reader, "Defenders", (id, rocketType) =>
            {
                var trajectory = reader.Read("Defenders", id, "Trajectory").ToString();

                if (!Enum.TryParse(trajectory, true, out TrajectoryType trajectoryType))
                {
                    // Defenders get the same OffensiveRocket fallback as offenders.
                    trajectoryType = TrajectoryType.OffensiveRocket;
                    BlindLog.Error($"No valid trajectory type specified for defender: {rocketType}. Trajectory type: {trajectory}!");
                }

                var defenseRange = reader.Read("Defenders", id, "DefenseRange").GetFloat();
                // DefensiveRocketsController indexes ReactionTime by rocket level, so it needs an
                // entry for every level a superpower can reach.
                var reactionTime = reader.Read("Defenders", id, "ReactionTime").GetFloatArray().ToArray();
                var rocketDamage = reader.Read("Defenders", id, "RocketDamage").GetFloat();

                var data = new DefenderData(rocketType, trajectoryType, defenseRange, reactionTime, rocketDamage);
                _defendersLookup.Add(rocketType, data);
            });
        }

        private static void ForEachRocket(IDataRepositoryReader reader, string tab, Action<string, WeaponType> action)
        {
            var ids = reader.GetInstances(tab);
            for (var i = 0; i < ids.Count; i++)
            {
                var id = ids[i];

                // This parse is case-sensitive, unlike the trajectory parse. As with any
                // Enum.TryParse, a numeric id such as "2" also parses to the enum value 2.
                if (!Enum.TryParse<WeaponType>(id, out var rocketType))
                {
                    BlindLog.Error($"Failed to parse rocket type {id}");
                    // A bad id is logged and skipped, so the remaining rows still load.
                    continue;
                }

                action(id, rocketType);
            }
        }
    }
}
