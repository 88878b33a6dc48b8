/*
 * Plays a random clip from its list, either attached to this transform or at the given position,
 * with a random pitch offset, and hands each sound to every registered despawner.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DataUtilities;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Audio.SFX;
using Evdarel.Utilities.Logging;
using UnityEngine;
using Zenject;

namespace Evdarel.Rockets.Effects {
  public sealed class SpawnSFX : EffectsListener, IEffectProducer {
    public IList<IEffectDespawner> Despawners => _despawners;

    public override void Trigger(Vector3 position, Quaternion orientation) {
      // An empty clip list only logs a warning; nothing plays and despawners receive nothing.
      if (_sfx.Length == 0) {
        BlindLog.Warning("Trying to trigger an sfx without specified audio clips: " + name);

        return;
      }

      ISFX sfx;

      if (_follow) {
        sfx = _controller.GetSFX(_sfx.PickRandom(), transform, _loop);
      } else {
        sfx = _controller.GetSFX(_sfx.PickRandom(), position, _loop);
      }

      // Pitch is 1 plus a value between -range and range, so a range of 0.1 gives about 0.9 to
      // 1.1.
      sfx.Pitch = DEFAULT_PITCH + Random.Range(-_pitchRange, _pitchRange);
      sfx.Play();

      for (var i = 0; i < _despawners.Count; i++) {
        _despawners[i].RegisterEffect(sfx);
      }
    }
    [Inject]
    private void Init(ISFXFactory controller) {
      _controller = controller.AssertNotNull();
    }

    private void Awake() {
      // Despawners is null until Awake runs, so despawners can only be added after that.
      _despawners = new List<IEffectDespawner>();
    }

    [SerializeField]
    private AudioClip[] _sfx;
    [SerializeField]
    private bool _follow;
    [SerializeField]
    private bool _loop;
    [SerializeField]
    private float _pitchRange;
    private ISFXFactory _controller;
    private List<IEffectDespawner> _despawners;
    private const float DEFAULT_PITCH = 1f;
  }
}
