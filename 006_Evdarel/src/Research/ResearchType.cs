/*
 * Research categories, with None as the 0 default and the rest numbered implicitly.
 */
namespace Evdarel.Research
{
    public enum ResearchType
    {
        None = 0,
        Nation,
        Recon,
        Efficiency,
        Missile,
        SuperWeapon
    }
}
