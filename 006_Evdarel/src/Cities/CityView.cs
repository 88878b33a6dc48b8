using UnityEngine;

namespace Evdarel.Cities
{
    /// <summary>
    /// A city on the globe; shows whether it still stands.
    /// </summary>
    public sealed class CityView : MonoBehaviour
    {
        [SerializeField] private GameObject _standing;
        [SerializeField] private GameObject _destroyed;

        public Vector3 Position => transform.position;

        public void SetDestroyed(bool destroyed)
        {
            if (_standing != null) _standing.SetActive(!destroyed);
            if (_destroyed != null) _destroyed.SetActive(destroyed);
        }
    }
}
