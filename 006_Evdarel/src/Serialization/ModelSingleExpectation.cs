/*
 * Defers assigning a single model reference until the storage reports that deserialization
 * finished. It then passes the entity with the expected id to the setter, or the default value if
 * none has that id. It detaches itself after firing once, and calling Dispose earlier detaches it
 * before it fires.
 */
using System;
using System.Linq;
using Ralvevik.MVRP.Storage;
using Ralvevik.MVRP.Model;
using Ralvevik.BlindUtilities.DebugUtilities;

namespace Evdarel.Serialization
{
    public class ModelSingleExpectation<TModel> : IDisposable where TModel : IModel
    {
        private readonly int _expectedId;
        private readonly ISerializedEntitiesStorage<TModel> _storage;
        private readonly Action<TModel> _referenceAssignment;


        public ModelSingleExpectation(ISerializedEntitiesStorage<TModel> storage, int expectedId, Action<TModel> setter)
        {
            _storage = BlindAssertions.AssertNotNull(storage);
            _referenceAssignment = BlindAssertions.AssertNotNull(setter);
            _expectedId = expectedId;

            _storage.DeserializationFinished += OnDeserializationFinished;
        }

        private void OnDeserializationFinished()
        {
            _referenceAssignment(_storage.Entities.FirstOrDefault(e => e.Id == _expectedId));
            _storage.DeserializationFinished -= OnDeserializationFinished;
            Dispose();
        }

        public void Dispose()
        {
            _storage.DeserializationFinished -= OnDeserializationFinished;
        }
    }
}
