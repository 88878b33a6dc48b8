/*
 * Per-superpower play and win counts, returned through ILegacyDataAccess.TryGetStats.
 */
using System;

namespace Evdarel.Data.PersistentData
{
    [Serializable]
    public struct SuperpowerPlayStats
    {
        public string SuperpowerName;

        public int PlayCount;

        public int WinCount;

        public bool WonHardcore;
    }
}
