/*
 * Disposable model storage with a read-only model list, untyped Add and Remove, and a switch to
 * suppress notifications.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Model;

namespace Ralvevik.MVRP.Storage {
    public interface IStorage : IDisposable {
        IReadOnlyList<IModel> Models { get; }
        Boolean SuppressNotifications { get; set; }

        void Add(IModel model);
        void Remove(IModel model);
    }
}
