/*
 * Wraps an ExpectedPositionConstraint as IGlobeInputData. The implicit conversions in both
 * directions let a bare enum value be passed where this struct is expected, and unwrapped again.
 */
namespace Evdarel.GlobeInput
{
    public readonly struct PositionConstraintData : IGlobeInputData
    {
        public ExpectedPositionConstraint PositionConstraint { get; }

        public PositionConstraintData(ExpectedPositionConstraint positionConstraint) =>
            PositionConstraint = positionConstraint;

        public static implicit operator PositionConstraintData(ExpectedPositionConstraint constraint) =>
            new PositionConstraintData(constraint);

        public static implicit operator ExpectedPositionConstraint(PositionConstraintData data) =>
            data.PositionConstraint;
    }
}
