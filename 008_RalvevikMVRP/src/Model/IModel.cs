/*
 * Models carry an integer Id, expose observable properties and reactive collections looked up by
 * string label, and declare a Disposing event.
 */
using System;
using System.Collections.Generic;
using UniRx;

namespace Ralvevik.MVRP.Model {
    public interface IModel : IDisposable {
        event Action<IModel> Disposing;
        Int32 Id { get; }
        IObservable<TProperty> GetProperty<TProperty>(string label);
        ReactiveCollection<TItemType> GetCollection<TItemType>(String label);

        IEnumerable<String> GetPropertyLabels();

        Property GetProperty(String label);
    }
}
