/*
 * Serializable city entry: localized name, population and view.
 */
using System;
using I2.Loc;

namespace Evdarel.Cities
{
    [Serializable]
    public struct CityData
    {
        public LocalizedString LocName;
        public int Population;
        public CityView View;
    }
}
