/*
 * Gives rocket peak height and steepness as functions of globe distance.
 */
namespace Evdarel.Rockets.Movement
{
    public interface IRocketsMovementData
    {
        float GetMaximumHeight(float globeDistance);
        float GetSteepness(float globeDistance);
    }
}
