/*
 * Keeps per-country running totals by listening to the offender storage. Each offender added to or
 * removed from the storage is folded into three maps, keyed by the ids in its DamageDistribution:
 * summed truncated hit points, summed damage, and the offender instances themselves. The getters
 * read these maps back, giving 0 or null for unknown ids. Only storage events after construction
 * are seen, and Dispose stops the tracking without clearing the totals.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DataUtilities;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;

namespace Evdarel.Rockets.Offenders
{
    [UsedImplicitly]
    public class AttacksEnRouteWatcher : IDisposable, IAttacksEnRouteWatcher
    {
        private readonly IEntitiesStorage<IOffender> _offendersStorage;
        private readonly Dictionary<int, int> _attacksDurabilityMap;
        private readonly Dictionary<int, float> _damageMap;
        private readonly Dictionary<int, List<IOffender>> _attacksMap;

        public AttacksEnRouteWatcher([NotNull] IEntitiesStorage<IOffender> offendersStorage)
        {
            _offendersStorage = offendersStorage.AssertNotNull();
            _offendersStorage.Added += OnAttackAdded;
            _offendersStorage.Removed += OnAttackRemoved;
            _attacksDurabilityMap = new Dictionary<int, int>();
            _damageMap = new Dictionary<int, float>();
            _attacksMap = new Dictionary<int, List<IOffender>>();
        }

        private void OnAttackAdded(IOffender added)
        {
            foreach (var dd in added.DamageDistribution)
            {
                var id = dd.Key;
                // Hit points are truncated per offender before summing, so 2.7 adds 2. Removal
                // below truncates -2.7 to -2, so the totals stay balanced.
                _attacksDurabilityMap.UpdateValue(id, (int)added.OffenderData.HitPoints, Add);
                _damageMap.UpdateValue(id, dd.Value, Add);
                // A country's list is created on its first offender.
                _attacksMap.Add(id, added);
            }
        }

        private void OnAttackRemoved(IOffender removed)
        {
            foreach (var dd in removed.DamageDistribution)
            {
                var id = dd.Key;
                _attacksDurabilityMap.UpdateValue(id, (int)(-removed.OffenderData.HitPoints), Add);
                // Entries are only decremented, never removed, so a country whose offenders have
                // all left still has an entry, with its int total back at 0.
                _damageMap.UpdateValue(id, -dd.Value, Add);

                if (_attacksMap.TryGetValue(dd.Key, out var attacks))
                {
                    attacks.Remove(removed);
                }
            }
        }

        /// <summary>
        /// Returns the summed, truncated hit points of the offenders that list this id, not a count
        /// of offenders; returns 0 for an id never seen.
        /// </summary>
        public int GetNumberOfAttacksOnCountry(int graphId)
        {
            if (!_attacksDurabilityMap.TryGetValue(graphId, out var count))
            {
                return 0;
            }

            return count;
        }

        public float GetPotentialDamageToCountry(int graphId)
        {
            if (!_damageMap.TryGetValue(graphId, out var damage))
            {
                return 0f;
            }

            return damage;
        }

        /// <summary>
        /// Returns the stored list itself, so later additions and removals show through it. Returns
        /// null, not an empty list, when no offender has ever listed the id.
        /// </summary>
        public List<IOffender> GetAttacksOnCountry(int graphId)
        {
            if (!_attacksMap.TryGetValue(graphId, out var list))
            {
                return null;
            }

            return list;
        }

        public void Dispose()
        {
            _offendersStorage.Added -= OnAttackAdded;
            _offendersStorage.Removed -= OnAttackRemoved;
        }

        /// <summary>
        /// Two Add overloads let each UpdateValue call bind the one that matches its map's value
        /// type.
        /// </summary>
        private static float Add(float l, float r)
        {
            return l + r;
        }

        private static int Add(int l, int r)
        {
            return l + r;
        }
    }
}
