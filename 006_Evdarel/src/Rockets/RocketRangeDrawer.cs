using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Rockets
{
    /// <summary>
    /// Shows how far each ready rocket type reaches at the superpower's level for it.
    /// </summary>
    [UsedImplicitly]
    public sealed class RocketRangeDrawer : IRocketRangeDrawer
    {
        private readonly IRangeDrawer _rangeDrawer;
        private readonly IOffendersRepository _offenders;
        private readonly List<float> _ranges = new List<float>();

        public RocketRangeDrawer(IRangeDrawer rangeDrawer, IOffendersRepository offenders)
        {
            _rangeDrawer = rangeDrawer.AssertNotNull();
            _offenders = offenders.AssertNotNull();
        }

        public void DrawRanges(Vector3 origin, WeaponType[] rocketsAvailable, ISuperpower power)
        {
            _ranges.Clear();
            for (var i = 0; i < rocketsAvailable.Length; i++)
            {
                if (_offenders.IsOffender(rocketsAvailable[i]))
                {
                    // Globe ranges are fractions of half the circumference, so PI turns them into radians.
                    var data = _offenders.GetOffenderData(rocketsAvailable[i]);
                    _ranges.Add(data.MaxGlobeRange[power.GetRocketLevelIndex(data)] * Mathf.PI);
                }
            }

            _rangeDrawer.ClearRanges();
            _rangeDrawer.DrawRanges(origin, _ranges);
        }

        public void HideRanges() => _rangeDrawer.ClearRanges();
    }
}
