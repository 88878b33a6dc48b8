/*
 * Damages countries either by area or by a distribution. The Dictionary returned by the forecast
 * can be passed straight to DistributeDamage, which accepts the read-only interface.
 */
using UnityEngine;

namespace Evdarel.Countries.DamageSystem
{
    public interface IDamageDealer
    {
        void DealDamageInArea(Vector3 center, float size, float damage);
        void DistributeDamage(float damage, System.Collections.Generic.IReadOnlyDictionary<int, int> distribution);
        System.Collections.Generic.Dictionary<int, int> ForecastDamageDistribution(Vector3 center, float size);
    }
}
