/*
 * Shared helpers for model serialization: fixed-layout byte encoders for int lists and vectors,
 * and readers that turn stored ids back into model references. A reader looks the id up in the
 * storage at once. When the model is not there yet, it records an expectation that is tied to the
 * storage, and keeps it in a composite disposable, so disposing the utility cancels all pending
 * ones. It also looks up superpower data by id.
 */
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UniRx;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Utilities;

namespace Evdarel.Serialization
{
    [UsedImplicitly]
    public sealed class SerializationUtility : IDisposable
    {
        private readonly ISuperpowersReader          _powersReader;
        private readonly CompositeDisposable _compositeDisposable;

        public SerializationUtility(ISuperpowersReader powersReader)
        {
            _powersReader = BlindAssertions.AssertNotNull(powersReader);

            _compositeDisposable = new CompositeDisposable();
        }

        /// <summary>
        /// Creates the serialized byte array for a collection of integers.
        /// </summary>
        public static byte[] GetCollectionBytes(IList<int> array)
        {
            var length = array.Count;
            // Layout is a four-byte count then four bytes per value; three ints give 16 bytes.
            var bytes = new byte[(length + 1) * 4];
            Array.Copy(BitConverter.GetBytes(length), 0, bytes, 0, 4);
            
            for (var i = 0; i < length; i++)
            {
                Array.Copy(BitConverter.GetBytes(array[i]), 0, bytes, (i + 1) * 4, 4);
            }

            return bytes;
        }

        // Designed for collections
        public void ReadIdsCollection<TModel>(ByteArrayConverter c, ISerializedEntitiesStorage<TModel> storage, IList<TModel> targetCollection) where TModel : IModel
        {
            var count = c.ReadInt();

            for (var i = 0; i < count; i++)
            {
                var id = c.ReadInt();
                // Only entities that their storage already holds at this point of loading are
                // found here.
                var entity = storage.FirstOrDefault(m => m.Id == id);
                if (entity != null)
                {
                    // Add the loaded model if it deserialized up to this point.
                    targetCollection.Add(entity);
                }
                else
                {
                    // Add a known placeholder so the index does not shift.
                    targetCollection.Add(default);
                    // The default placeholder keeps later ids at their own index, and the
                    // expectation is given both the id and the slot i.
                    _compositeDisposable.Add(new ModelCollectionExpectation<TModel>(storage, targetCollection, id, i));
                }
            }
        }
        // Designed for single properties
        public void ReadSingleId<TModel>(ByteArrayConverter c, ISerializedEntitiesStorage<TModel> storage, Action<TModel> setter) where TModel : IModel
        {
            var id = c.ReadInt();
            var entity = storage.FirstOrDefault(m => m.Id == id);
            // When the id is not yet in the storage, the assignment waits for the storage's
            // deserialization-finished event through a ModelSingleExpectation.
            if (entity != null)
            {
                // Target that has already serialized before the desired element.
                setter(entity);
            }
            else
            {
                // Target is assigned once deserialization has finished.
                _compositeDisposable.Add(new ModelSingleExpectation<TModel>(storage, id, setter));
            }
        }

        public ISuperpowerData GetSuperpowerStaticDataBySuperpowerId(int superpowerId) => _powersReader.GetById(superpowerId);

        public void Dispose()
        {
            // Disposing detaches every pending expectation, so none fires after this point.
            _compositeDisposable?.Dispose();
        }
        
        public byte[] SerializeVector3(Func<Vector3> getter)
        {
            Vector3 getterresult = getter();
            // x, y and z are written as four-byte floats at offsets 0, 4 and 8.
            byte[] bytes = new byte[12];
            Array.Copy(BitConverter.GetBytes(getterresult.x), 0, bytes, 0, 4);
            Array.Copy(BitConverter.GetBytes(getterresult.y), 0, bytes, 4, 4);
            Array.Copy(BitConverter.GetBytes(getterresult.z), 0, bytes, 8, 4);

            return bytes;
        }

        public byte[] SerializeIntArray(IList<int> list)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                // BinaryWriter writes little-endian. The count-then-values layout matches
                // GetCollectionBytes on little-endian machines.
                writer.Write(list.Count);
                for (var i = 0; i < list.Count; i++)
                {
                    writer.Write(list[i]);
                }

                writer.Flush();
                return stream.ToArray();
            }
        }
    }
}
