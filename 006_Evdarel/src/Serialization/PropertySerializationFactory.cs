/*
 * Builds property serializations for model references, storing each reference as its model id. A
 * single reference becomes one four-byte id, -1 for null; a list becomes a four-byte count
 * followed by each id. Reading is handed to SerializationUtility, which resolves ids against the
 * storage at once or after deserialization finishes.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Zenject;
using Ralvevik.BlindUtilities.DebugUtilities;

namespace Evdarel.Serialization
{
    public abstract class PropertySerializationFactory<TModel> : PlaceholderFactory<string, Func<byte[]>, Action<ByteArrayConverter>, PropertySerialization>,
        IPropertySerializationFactory<TModel> where TModel : IModel
    {
        private readonly ISerializedEntitiesStorage<TModel> _storage;
        private readonly SerializationUtility _utility;

        protected PropertySerializationFactory(ISerializedEntitiesStorage<TModel> storage, SerializationUtility utility)
        {
            _storage = BlindAssertions.AssertNotNull(storage);
            _utility = BlindAssertions.AssertNotNull(utility);
        }

        public PropertySerialization Create(string name, Func<TModel> getter, Action<TModel> setter)
        {
            return base.Create(name, 
                () => GetSinglePropertyBytes(getter), 
                c => { _utility.ReadSingleId(c, _storage, setter); }
            ); 
        }

        public PropertySerialization Create(string name, IList<TModel> list)
        {
            return base.Create(name, 
                () => GetCollectionBytes(list), 
                c => { _utility.ReadIdsCollection(c, _storage, list); });
        }
        
        private static byte[] GetCollectionBytes(IList<TModel> array)
        {
            var length = array.Count;
            // Example: ids 5 and 9 give 12 bytes, with count 2 at offset 0, 5 at offset 4 and 9 at
            // offset 8.
            var bytes = new byte[(length + 1) * 4];
            Array.Copy(BitConverter.GetBytes(length), 0, bytes, 0, 4);
            
            // i starts at 1 because slot 0 holds the count; element i-1 goes to offset i * 4.
            for (var i = 1; i <= length; i++)
            {
                Array.Copy(BitConverter.GetBytes(array[i-1].Id), 0, bytes, i * 4, 4);
            }

            return bytes;
        }
        
        private static byte[] GetSinglePropertyBytes(Func<TModel> getter)
        {
            return BitConverter.GetBytes(getter()?.Id ?? -1);
        }
        
    }
}
