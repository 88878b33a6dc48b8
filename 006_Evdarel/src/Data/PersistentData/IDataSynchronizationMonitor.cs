/*
 * Observable stream telling whether persistent data is currently synchronizing.
 */
using System;

namespace Evdarel.Data.PersistentData
{
    public interface IDataSynchronizationMonitor
    {
        IObservable<bool> ObserveIsSynchronizing();
    }
}
