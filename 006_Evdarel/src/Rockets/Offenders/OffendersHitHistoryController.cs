/*
 * Records each rocket hit into the shared hit-history storage. The entry holds the offender's
 * destination, its radian impact radius, and whether spheres are shown for that weapon type.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Rockets.VisualOverrides;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Rockets.Offenders
{
    [UsedImplicitly]
    public sealed class OffendersHitHistoryController
    {
        private readonly IImpactSpheresOverride _impactSpheresOverride;
        private readonly OffendersHitHistoryStorage _offendersHitHistory;

        [Inject]
        public OffendersHitHistoryController(OffendersHitHistoryStorage offendersHitHistory, IImpactSpheresOverride impactSpheresOverride)
        {
            _impactSpheresOverride = BlindAssertions.AssertNotNull(impactSpheresOverride);
            _offendersHitHistory = BlindAssertions.AssertNotNull(offendersHitHistory);
        }

        public void OnRocketHit(IOffender offender)
        {
            // The override decides per weapon type whether an impact sphere is spawned.
            bool spawnImpactSphere = _impactSpheresOverride.ShowsImpactSpheres(offender.OffenderData.Type);
            // Uses the offender's Destination rather than its current position, so the entry marks
            // the planned impact point.
            _offendersHitHistory.Value.HitHistory.Add(new HitHistoryEntry(offender.Destination, offender.OffenderData.ImpactRadius, spawnImpactSphere));
        }
    }
}
