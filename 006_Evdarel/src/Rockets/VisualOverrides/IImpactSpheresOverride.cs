/*
 * Says per weapon type whether impact spheres are shown.
 */
namespace Evdarel.Rockets.VisualOverrides
{
    public interface IImpactSpheresOverride
    {
        bool ShowsImpactSpheres(WeaponType weapon);
    }
}
