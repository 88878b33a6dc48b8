/*
 * Helper queries on an offender: whether a stealth bomber is still in its stealth approach, and
 * which key in the damage forecast takes the most damage.
 */
using Evdarel.GameActions;

namespace Evdarel.Rockets.Offenders
{
    public static class OffenderExtensions
    {
        public static bool IsApproachingInStealth(this IOffender offender)
        {
            // The type check short-circuits first, so only stealth bombers index InnerActions[0],
            // and their action must have at least one inner action.
            return offender.OffenderData.Type == WeaponType.StealthBomber && offender.Action.InnerActions[0].State == GameActionState.Started;
        }

        public static int GetTargetGraphId(this IOffender offender)
        {
            if (offender.DamageDistribution.Count == 0)
            {
                return -1;
            }
            
            int targetGraphId = -1;
            int damage = -1;

            // Uses a strict greater-than, so on a tie the first key enumerated wins. Because
            // damage starts at -1, a value of -1 or lower is never chosen.
            foreach (var pair in offender.DamageDistribution)
            {
                if (pair.Value > damage)
                {
                    damage = pair.Value;
                    targetGraphId = pair.Key;
                }
            }

            return targetGraphId;
        }
    }
}
