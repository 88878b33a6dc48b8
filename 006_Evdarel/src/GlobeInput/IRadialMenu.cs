/*
 * Controls radial menu visibility and whether its rings are locked or hidden.
 */
namespace Evdarel.GlobeInput
{
    public interface IRadialMenu
    {
        void SetVisibility(bool isVisible);
        void LockRings();
        void HideRings();
    }
}
