/*
 * Shows the launcher's loaded missiles: enabling shows them all, and each shot hides the missile
 * at that child index, ignoring indices past the array.
 */
using UnityEngine;

namespace Evdarel.Superweapons.SemeyLauncher
{
    public sealed class SemeyMissileView : MonoBehaviour
    {
        [SerializeField] private GameObject[] _missiles;

        public void OnEnable()
        {
            for (int i = 0; i < _missiles.Length; i++) 
                _missiles[i].SetActive(true);
        }

        public void OnSemeyShoot(int childIndex)
        {
            if (childIndex >= _missiles.Length)
                return;
            _missiles[childIndex].SetActive(false);
        }
    }
}
