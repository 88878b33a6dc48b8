/*
 * Listener that, when triggered, shakes the injected screenshake camera with its serialized preset
 * at the trigger position, ignoring the orientation argument.
 */
using JetBrains.Annotations;
using UnityEngine;
using Zenject;
using Evdarel.Screenshakes;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Rockets.Effects {
  public sealed class ShakeEffect : EffectsListener {
    [Inject]
    [UsedImplicitly]
    public void Init(IScreenshakeCamera screenshakeCamera) {
      _screenshakeCamera = screenshakeCamera.AssertNotNull();
    }
    public override void Trigger(Vector3 position, Quaternion orientation) {
      _screenshakeCamera.Shake(_shakePreset, position);
    }

    [SerializeField]
    private ScreenshakePreset _shakePreset;
    private IScreenshakeCamera _screenshakeCamera;
  }
}
