/*
 * Easing kinds; Null comes first, so it is the default value.
 */
namespace Evdarel.Easings
{
    public enum EasingType
    {
        Null,
        Linear,
        Slerp,
        CubicBezier,
        QuadraticBezier
    }
}
