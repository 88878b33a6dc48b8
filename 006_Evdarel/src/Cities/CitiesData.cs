using System.Collections.Generic;
using UnityEngine;

namespace Evdarel.Cities
{
    /// <summary>
    /// The cities of the globe, in the order of their city ids.
    /// </summary>
    public sealed class CitiesData : MonoBehaviour
    {
        [SerializeField] private List<CityData> _cities = new List<CityData>();

        public IReadOnlyList<CityData> Cities => _cities;
    }
}
