/*
 * Base class for services that must recompute achievement state from saved progression data. The
 * constructor subscribes to the data-updated event, Initialize performs the first refresh, and
 * Dispose removes the subscription. Subclasses supply only Refresh.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.AsyncLoading;
using Evdarel.Data.PersistentData;

namespace Evdarel.Achievements
{
    public abstract class AchievementsManager : ILateInitializable, IDisposable
    {
        protected IAchievementsDatabase Database { get; }
        protected IPersistentDataAccess<PersistentProgressionData> DataAccess { get; }
        protected AchievementUnlockChecker UnlockChecker { get; }
        
        protected AchievementsManager(IAchievementsDatabase database,
            IPersistentDataAccess<PersistentProgressionData> dataAccess, AchievementUnlockChecker unlockChecker)
        {
            Database = database.AssertNotNull();
            DataAccess = dataAccess.AssertNotNull();
            // The subscription lives from construction until Dispose. Without Dispose, the data
            // source keeps a reference to this manager.
            DataAccess.DataUpdated += OnDataUpdated;
            UnlockChecker = unlockChecker.AssertNotNull();
        }

        public virtual void Initialize()
        {
            Refresh();
        }

        public void Dispose()
        {
            DataAccess.DataUpdated -= OnDataUpdated;
        }

        /// <summary>
        /// The string the event passes is ignored, so any update triggers a full refresh.
        /// </summary>
        private void OnDataUpdated(string obj)
        {
            Refresh();
        }

        protected abstract void Refresh();
    }
}
