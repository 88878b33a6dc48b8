/*
 * ScriptableObject asset holding the country materials and two tuning factors set in the Unity
 * inspector, exposed only through read-only properties so that other code can read them but not
 * replace them.
 */
using UnityEngine;

namespace Evdarel.Countries
{
    /// <summary>
    /// The menu entry lets instances of this asset be created from the Unity Assets &gt; Create
    /// menu.
    /// </summary>
    [CreateAssetMenu(fileName = "CountryMaterialsCollection", menuName = "FS/Data/CountryMaterials")]
    public class CountryMaterialsCollection : ScriptableObject
    {
        [SerializeField] private Material _countryMaterial;
        [SerializeField] private Material _capitalMaterial;
        [SerializeField] private Material _selectedMaterial;
        [SerializeField] private Material _destroyedMaterial;
        [SerializeField] private Material _dirtyBombMaterial;
        [SerializeField] private Material _cobaltMaterial;
        
        /// <summary>
        /// Range only limits the inspector slider, to 0..1 here and 1..2 below; values that reach
        /// the field another way are not clamped.
        /// </summary>
        [SerializeField, Range(0, 1)] private float _busyDarken;
        [SerializeField, Range(1, 2)] private float _capitalLighten;
        
        public Material CountryMaterial => _countryMaterial;
        public Material CapitalMaterial => _capitalMaterial;
        public Material SelectedMaterial => _selectedMaterial;
        public Material DestroyedMaterial => _destroyedMaterial;
        public Material DirtyBombMaterial => _dirtyBombMaterial;
        public Material CobaltMaterial => _cobaltMaterial;
        public float BusyDarken => _busyDarken;
        public float CapitalLighten => _capitalLighten;
    }
}
