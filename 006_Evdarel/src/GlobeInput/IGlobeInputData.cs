/*
 * Carries the position constraint an input request expects.
 */
namespace Evdarel.GlobeInput
{
    public interface IGlobeInputData
    {
        ExpectedPositionConstraint PositionConstraint { get; }
    }
}
