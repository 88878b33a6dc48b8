/*
 * Loads every row of the "Effects" table into effect records keyed by row id. Each record pairs a
 * blackboard variable key with a typed value, and Get returns one by row id, or null when it is
 * absent.
 */
using System.Collections.Generic;
using Ralvevik.DataManagement;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Research.Effects
{
    [UsedImplicitly]
    public class ResearchEffectsRepository : IResearchEffectsReader
    {
        private readonly Dictionary<string, ResearchEffect> _effects;

        public ResearchEffectsRepository(IDataRepositoryReader reader)
        {
            var keys = reader.GetInstances("Effects");
            var table = reader.GetReadOnlyTable("Effects");
            _effects = new Dictionary<string, ResearchEffect>();
            foreach (var key in keys)
            {
                var effectKey = table.ReadValues(key, "Key").Values[0];
                DataRecord effectValue = table.ReadValues(key, "Value");
                var effectType = ResearchEffect.ParseType(table.ReadValues(key, "Type").Values[0]);
                // Records are keyed by row id, not by the Key column, so several rows may target
                // the same variable. Add would throw if a row id repeated.
                _effects.Add(key, ResearchEffect.Make(effectType, effectKey, effectValue));
            }
        }

        public ResearchEffect Get(string key)
        {
            return _effects.TryGetValue(key, out var value) ? value : null;
        }
    }
}
