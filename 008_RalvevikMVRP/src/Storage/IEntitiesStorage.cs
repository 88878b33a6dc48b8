/*
 * Storage of a single model type exposes its entities as a read-only list, with typed Add, Remove
 * and matching events.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;

namespace Ralvevik.MVRP.Storage {
    public interface IEntitiesStorage<TEntity> : IStorage where TEntity : IModel {
        IReadOnlyList<TEntity> Entities { get; }

        event Action<TEntity> Added;
        event Action<TEntity> Removed;

        void Add(TEntity model);
        void Remove(TEntity model);
    }
}
