/*
 * Passes one rocket hit to three consumers in a fixed order: the cities controller with the impact
 * position, every grudge in storage, and finally the hit history controller.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Bots.Grudges;
using Evdarel.Cities;
using Evdarel.Rockets.Offenders;
using JetBrains.Annotations;
using UnityEngine;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Rockets
{
        [UsedImplicitly]
        public sealed class RocketHitReporter : IRocketHitReporter
        {
                private readonly  CitiesController                   _citiesController;
                private readonly IEntitiesStorage<IGrudge> _grudgeStorage;
                private readonly  OffendersHitHistoryController      _offendersHitHistory;


                public RocketHitReporter(CitiesController citiesController, IEntitiesStorage<IGrudge> grudgeStorage, OffendersHitHistoryController hitHistoryController)
                {
                        _citiesController      = citiesController.AssertNotNull();
                        _grudgeStorage = grudgeStorage.AssertNotNull();
                        _offendersHitHistory   = hitHistoryController.AssertNotNull();
                }


                public void RocketHit(IOffender offender, Vector3 to)
                {
                        // Only the cities controller receives the impact position, while the other
                        // consumers get just the offender.
                        _citiesController.OnRocketHit(offender, to);

                        // grudges react to each offender being hit
                        for (var i = 0; i < _grudgeStorage.Entities.Count; i++) _grudgeStorage.Entities[i].OnRocketHit(offender);

                        // Hit history is updated last, after the cities and all grudges have
                        // handled the hit.
                        _offendersHitHistory.OnRocketHit(offender);
                }
        }
}
