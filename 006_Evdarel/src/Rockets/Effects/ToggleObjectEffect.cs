/*
 * Sets its GameObject to the opposite of _enable when spawned from a pool and to _enable on
 * trigger, so one trigger flips it.
 */
using UnityEngine;
using Zenject;

namespace Evdarel.Rockets.Effects {
  public sealed class ToggleObjectEffect : EffectsListener, IPoolable {
    public override void Trigger(Vector3 position, Quaternion orientation) {
      gameObject.SetActive(_enable);
    }

    void IPoolable.OnSpawned() {
      gameObject.SetActive(!_enable);
    }

    void IPoolable.OnDespawned() { }

    [SerializeField]
    private bool _enable;
  }
}
