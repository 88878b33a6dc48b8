/*
 * Marks cities destroyed when a rocket lands. It compares the angle between each city's view
 * position and the hit point, both taken as directions from the world origin, with the offender's
 * impact radius.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Rockets.Offenders;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Cities
{
    /// <summary>
    /// Destroys the cities a rocket hits: those within its impact radius (an angle) of the hit.
    /// </summary>
    [UsedImplicitly]
    public sealed class CitiesController
    {
        private readonly IEntitiesStorage<ICity> _cities;
        private readonly CitiesData _citiesData;

        public CitiesController(IEntitiesStorage<ICity> cities, CitiesData citiesData)
        {
            _cities = cities.AssertNotNull();
            _citiesData = citiesData.AssertNotNull();
        }

        public void OnRocketHit(IOffender offender, Vector3 hitPosition)
        {
            // ImpactRadius is in radians and Vector3.Angle returns degrees. For example, 0.1 rad
            // becomes about 5.73°.
            var radius = offender.OffenderData.ImpactRadius * Mathf.Rad2Deg;
            for (var i = 0; i < _cities.Entities.Count; i++)
            {
                var city = _cities.Entities[i];
                var view = _citiesData.Cities[city.CityId].View;
                // Cities already destroyed or with no view are skipped. CityId indexes
                // CitiesData.Cities.
                if (!city.IsDestroyed && view != null && Vector3.Angle(view.Position, hitPosition) <= radius)
                {
                    city.IsDestroyed = true;
                }
            }
        }
    }
}
