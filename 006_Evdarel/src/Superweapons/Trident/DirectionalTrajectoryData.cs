/*
 * Defines an editor-creatable asset that holds one serialized float strength and exposes it
 * read-only.
 */
using UnityEngine;

namespace Evdarel.Superweapons.Trident
{
    [CreateAssetMenu(menuName = "FS/Directional trajectory data", fileName = "DirectionalTrajectoryData")]
    public sealed class DirectionalTrajectoryData : ScriptableObject
    {
        [SerializeField] private float _strength;
        public float Strength => _strength;
    }
}
