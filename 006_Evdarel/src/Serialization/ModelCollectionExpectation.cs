/*
 * Fills one slot of a model list later, once a serialized storage has finished deserializing. The
 * constructor subscribes to the storage's finish event. The handler writes the entity whose Id
 * equals the expected id into the target index, then unsubscribes. If no entity matches,
 * FirstOrDefault writes default(TModel). Calling Dispose before the event fires removes the
 * subscription, so the slot is never written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Serialization
{
    public class ModelCollectionExpectation<TModel> : IDisposable where TModel : IModel
    {
        private readonly int _expectedId = -1;
        private readonly int _targetIndex = -1;
        private readonly ISerializedEntitiesStorage<TModel> _storage;
        private readonly IList<TModel> _targetCollection;

        public ModelCollectionExpectation(ISerializedEntitiesStorage<TModel> storage, IList<TModel> targetCollection, int expectedId, int targetIndex)
        {
            _storage = storage.AssertNotNull();
            _targetCollection = targetCollection.AssertNotNull();
            _expectedId = expectedId;
            _targetIndex = targetIndex;

            _storage.DeserializationFinished += OnDeserializationFinished;
        }

        private void OnDeserializationFinished()
        {
            // The indexer only replaces an existing slot, so targetIndex must already be within
            // the list's bounds.
            _targetCollection[_targetIndex] = _storage.Entities.FirstOrDefault(e => e.Id == _expectedId);
            _storage.DeserializationFinished -= OnDeserializationFinished;
            Dispose();
        }

        public void Dispose()
        {
            _storage.DeserializationFinished -= OnDeserializationFinished;
        }
    }
}
