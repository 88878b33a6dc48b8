/*
 * Immutable per-weapon stats for an offender. MaxGlobeRange and DeliveryTime hold one value per
 * level; LaunchAttack indexes DeliveryTime by level, so a level must be within that array.
 */
using Evdarel.Trajectories;

namespace Evdarel.Rockets.Offenders
{
    public class OffenderData : IRocketData
    {
        public WeaponType Type { get; }
        public TrajectoryType Trajectory { get; }
        public float HitPoints { get; }
        public float MinGlobeRange { get; }
        public float[] MaxGlobeRange { get; }
        public float[] DeliveryTime { get; }
        public float ImpactRadius { get; }
        public float EvadeChance { get; }
        public float CountryDamage { get; }
        
        public OffenderData(WeaponType type, TrajectoryType trajectory, float hitPoints, float minGlobeRange, float[] maxGlobeRange, float[] deliveryTime, float impactRadius, float evadeChance, float countryDamage)
        {
            Type = type;
            Trajectory = trajectory;
            HitPoints = hitPoints;
            MinGlobeRange = minGlobeRange;
            MaxGlobeRange = maxGlobeRange;
            DeliveryTime = deliveryTime;
            // Multiplying by π/180 stores the given degrees as radians; for example, 10 becomes
            // about 0.1745. Damage forecasting and hit history receive this radian value.
            ImpactRadius = impactRadius * 0.017453292f;
            EvadeChance = evadeChance;
            CountryDamage = countryDamage;
        }
    }
}
