/*
 * Supplies a plane's flight height.
 */
namespace Evdarel.Rockets.Movement
{
    public interface IPlaneMovementData
    {
        float Height { get; }
    }
}
