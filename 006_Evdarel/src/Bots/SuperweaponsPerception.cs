/*
 * Loads attack, defense and production values for each superweapon from the Superweapons data
 * table once, at construction, keyed by WeaponType, and returns them on request.
 */
using System.Collections.Generic;
using Ralvevik.DataManagement;
using Ralvevik.DataManagement.TableStructure;
using Evdarel.Research.Data;
using Evdarel.Rockets;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Bots
{
    [UsedImplicitly]
    public sealed class SuperweaponsPerception
    {
        private readonly Dictionary<WeaponType, ResearchValue> _values;
        private readonly ResearchValue _empty = new ResearchValue(0, 0, 0);

        public SuperweaponsPerception(IDataRepositoryReader dataRepository)
        {
            IReadOnlyTable data = dataRepository.GetReadOnlyTable("Superweapons");
            _values = new Dictionary<WeaponType, ResearchValue>(WeaponTypeComparer.Instance);
            for (int i = 0; i < data.Instances.Count; i++)
            {
                string instance = data.Instances[i];
                // Rows whose names do not parse as WeaponType are logged and skipped; a later row
                // with the same type overwrites an earlier one.
                if (!System.Enum.TryParse(instance, out WeaponType weapon))
                {
                    Debug.LogError($"Non-existing superweapon described: {instance}");
                    continue;
                }
                _values[weapon] = new ResearchValue(data.ReadValues(instance, "Attack").GetFloat(), 
                                                    data.ReadValues(instance, "Defense").GetFloat(),
                                                    data.ReadValues(instance, "Production").GetFloat());
            }
        }

        /// <summary>
        /// A type with no row yields the all-zero value instead of throwing.
        /// </summary>
        public ResearchValue GetPerception(WeaponType type)
        {
            return _values.TryGetValue(type, out ResearchValue value) ? value : _empty;
        }
    }
}
