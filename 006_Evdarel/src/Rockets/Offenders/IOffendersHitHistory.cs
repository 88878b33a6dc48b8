/*
 * Singleton serializable record of offender hits, kept as general entries and separate dirty bomb
 * entries.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;

namespace Evdarel.Rockets.Offenders
{
    [Singleton]
    public interface IOffendersHitHistory : ISerializableModel
    {
        IList<HitHistoryEntry> HitHistory { get; set; }
        IList<DirtyBombHitEntry> DirtyBombHits { get; set; }
    }
}
