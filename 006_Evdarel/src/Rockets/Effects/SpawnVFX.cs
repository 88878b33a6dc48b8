/*
 * Creates a visual effect by id when triggered, and either attaches it to a follow target or
 * places it, scaled, on the globe surface or at the given point and orientation.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Globe;
using Evdarel.VisualEffects.VFX;
using UnityEngine;
using Zenject;

namespace Evdarel.Rockets.Effects {
  public sealed class SpawnVFX : EffectsListener {
    [Inject]
    private void Init(IGlobeInfo globeInfo, IVFXFactory vfxFactory) {
      _vfxFactory = vfxFactory.AssertNotNull();
      _globeInfo = globeInfo.AssertNotNull();
    }

    public override void Trigger(Vector3 worldPosition, Quaternion orientation) {
      var vfx = _vfxFactory.Create(_vfxId);

      // With a follow target set, scale, rotation and position are all left unchanged.
      if (_followTarget != null) {
        vfx.FollowTarget = _followTarget;

        return;
      }

      vfx.transform.localScale *= _scaleModifier;

      if (_snapToGlobe) {
        var normalizedPosition = worldPosition.normalized;
        // Pushes the point along its direction from the world origin to just above the surface;
        // for example a radius of 10 places it at 10.1.
        worldPosition = _globeInfo.Radius * GLOBE_OFFSET * normalizedPosition;
        vfx.transform.up = normalizedPosition;
      }
      else {
        vfx.Rotation = orientation;
      }

      // The override replaces only the position, while the rotation chosen above still applies.
      if (_overridePosition == null) {
        vfx.Position = worldPosition;
      }
      else {
        vfx.Position = _overridePosition.position;
      }
    }

    private const float GLOBE_OFFSET = 1.01f;

    [SerializeField]
    [VFXId]
    private string _vfxId;
    [SerializeField]
    private Transform _followTarget;
    [SerializeField]
    private bool _snapToGlobe;
    [SerializeField]
    private Transform _overridePosition;
    [SerializeField]
    private float _scaleModifier = 1f;
    private IGlobeInfo _globeInfo;
    private IVFXFactory _vfxFactory;
  }
}
