/*
 * Globe regions numbered explicitly from 0 to 7; None = 0 is the default.
 */
namespace Evdarel.Globe
{
    public enum GlobeRegion
    {
        None = 0,
        NorthAmerica = 1,
        SouthAmerica = 2,
        Europe       = 3,
        Africa       = 4,
        MiddleEast   = 5,
        Asia         = 6,
        Oceania      = 7
    }
}
