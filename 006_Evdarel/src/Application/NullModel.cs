/*
 * An IModel that holds nothing: property, collection, label and patch lookups return null, Id is
 * 0, and applying a patch does nothing. Dispose still raises Disposing with itself. Its virtual
 * members let a subclass give real values for only some of them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Ralvevik.MVRP.Model;
using UniRx;

namespace Evdarel.Application
{
    public class NullModel : IModel
    {
        public virtual void Dispose() => Disposing?.Invoke(this);
        public virtual IObservable<TProperty> GetProperty<TProperty>(string label) => null;
        public virtual ReactiveCollection<TItemType> GetCollection<TItemType>(string label) => null;
        public virtual IEnumerable<string> GetPropertyLabels() => null;
        public virtual Property GetProperty(string label) => null;
        public virtual int Id => 0;
        public event Action<IModel> Disposing;
        public byte[] GetPatchByMask(ulong mask, StringBuilder log)
        {
            return null;
        }

        public void ApplyPatch(ulong mask, ByteArrayConverter patch, StringBuilder log)
        {
        }

        public string TypeId { get; }
        public event Action<ISerializableModel> NeedsImmediateReplication;
    }
}
