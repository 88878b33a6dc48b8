/*
 * Base classes for persistent data holders. The non-generic base exposes the data type, container
 * id, copy and clear hooks, and events keyed by container id. The generic subclass keeps one
 * struct value in ConcreteData for callers to read and write. Write raises DataModified,
 * WriteImmediate raises PriorityDataModified, and Clear resets the data before raising
 * DataRemovalRequested; acting on these events is left to subscribers.
 */
using System;
using JetBrains.Annotations;

namespace Evdarel.Data.PersistentData.Managers
{
    public abstract class PersistentDataManager<TData> : PersistentDataManager
        , IPersistentDataAccess<TData>
        where TData : struct, IPersistentData
    {
        public override Type DataType => typeof(TData);
        public sealed override IPersistentData Data
        {
            // Assigning null resets the data to the subclass's empty value; any other value must
            // be a TData, or the cast throws.
            set => ConcreteData = value != null ? (TData) value : CreateEmpty();
        }

        /// <summary>
        /// Alias of DataModified, so subscribers to either event receive the same notifications.
        /// </summary>
        public event Action<string> DataUpdated
        {
            add => DataModified += value;
            remove => DataModified -= value;
        }

        protected TData ConcreteData;

        /// <summary>
        /// Returns a copy of the struct, but reference-type fields inside it are still shared with
        /// the stored value.
        /// </summary>
        public TData Read() => ConcreteData;

        public void Write(TData newData)
        {
            ConcreteData = newData;
            NotifyDataModified();
        }

        public void WriteImmediate(TData newData)
        {
            ConcreteData = newData;
            NotifyPriorityDataModified();
        }

        public void Clear() => RequestDataRemoval();

        protected abstract TData CreateEmpty();
    }

    public abstract class PersistentDataManager
    {
        public abstract Type DataType { get; }
        public abstract string ContainerId { get; }
        public abstract IPersistentData Data { set; }

        public event Action<string> DataModified;
        public event Action<string> PriorityDataModified;
        public event Action<string> DataRemovalRequested;

        public abstract IPersistentData CopyData();

        protected abstract void ClearData();

        protected void NotifyDataModified() => DataModified?.Invoke(ContainerId);

        protected void NotifyPriorityDataModified() => PriorityDataModified?.Invoke(ContainerId);

        protected void RequestDataRemoval()
        {
            // Data is cleared before listeners hear about the removal, so they see the emptied
            // state.
            ClearData();
            DataRemovalRequested?.Invoke(ContainerId);
        }
    }
}
