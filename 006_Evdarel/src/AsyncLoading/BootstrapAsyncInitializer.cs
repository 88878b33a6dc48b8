/*
 * Bootstrap-scene startup sequence in which legacy data migration runs to completion first and the
 * persistent data syncer runs second. Only after both finish do the injected late initializers,
 * such as ApplicationController, run.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Data.PersistentData;
using Evdarel.Data.PersistentData.Migration;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.AsyncLoading
{
    [UsedImplicitly]
    public sealed class BootstrapAsyncInitializer : AsyncInitializerBase
    {
        private readonly LegacyMigrationManager _migrationManager;
        private readonly PersistentDataSyncer _dataSyncer;

        public BootstrapAsyncInitializer(ILateInitializable[] lateInitializables, PersistentDataSyncer dataSyncer,
            LegacyMigrationManager migrationManager) : base(lateInitializables)
        {
            _dataSyncer = dataSyncer.AssertNotNull();
            _migrationManager = migrationManager.AssertNotNull();
        }

        protected override IReadOnlyList<IAsyncInitializable> GetInitializationOrder()
        {
            // The array order is the await order in the base class, so migration is finished
            // before syncing begins.
            return new IAsyncInitializable[]
            {
                _migrationManager,
                _dataSyncer,
            };
        }
    }
}
