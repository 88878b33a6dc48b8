/*
 * Supplies a sphere-cast radius and the layer mask matching each ExpectedPositionConstraint.
 */
using UnityEngine;

namespace Evdarel.GlobeInput
{
    public interface IContextualInputSettings
    {
        float SphereCastRadius { get; }
        LayerMask GetMaskForConstraint(ExpectedPositionConstraint constraint);
    }
}
