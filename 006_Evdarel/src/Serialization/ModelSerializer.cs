/*
 * Turns the session description and every serializable model storage into one Base64 string, and
 * rebuilds them from it. The byte stream starts with the session description, then holds one block
 * per storage: a four-byte type index, a four-byte model count, then each model's bytes. The
 * reader expects each model record to begin with a four-byte id. The type index is a position in
 * the list of all storages' model types, so the storage list order must match between save and
 * load. Each SerializationRequest event saves into persistent data until Dispose unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ralvevik.MVRP.Exceptions;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;
using Evdarel.Data.PersistentData;
using Evdarel.Game.Session;
using Evdarel.Session;
using Evdarel.Utilities;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using Ralvevik.BlindUtilities.DebugUtilities;

namespace Evdarel.Serialization
{
    [UsedImplicitly]
    public sealed class ModelSerializer : IDisposable
    {
        private readonly Dictionary<Type, ISerializedStorage> _storageLookup;
        private readonly Dictionary<Type, ISerializableModelFactory> _factories;
        private readonly ISingletonStorage<ISession> _sessionStorage;
        private readonly IPersistentDataAccess<PersistentGameSave> _persistence;
        private readonly SerializationRequest _request;
        /// <summary>
        /// Model types of every storage in constructor order, including non-serializable ones, so
        /// each type's index is fixed by that order alone.
        /// </summary>
        private readonly List<Type> _indices = new List<Type>();
        /// <summary>
        /// Reused across calls and cleared at the start of each serialization.
        /// </summary>
        private readonly List<byte> _buffer;

        public ModelSerializer(List<ISerializedStorage> storages, List<ISerializableModelFactory> factories,
            ISingletonStorage<ISession> sessionStorage, IPersistentDataAccess<PersistentGameSave> persistence, SerializationRequest request)
        {
            _storageLookup = new Dictionary<Type, ISerializedStorage>();
            _factories = new Dictionary<Type, ISerializableModelFactory>();

            var modelInterfaceType = typeof(ISerializableModel);
            for (var i = 0; i < storages.Count; i++)
            {
                var storage = storages[i];
                // The model type is taken from the first generic argument of the storage's model
                // collection type.
                var modelType = storage.Models.GetType().GenericTypeArguments[0];
                
                        _indices.Add(modelType);

                        if (modelInterfaceType.IsAssignableFrom(modelType))
                        {
                            // A later storage with the same model type replaces the earlier one
                            // here, and likewise for factories below.
                            _storageLookup[modelType] = storage;
                        }
            }

            for (var i = 0; i < factories.Count; i++)
            {
                var factory = factories[i];
                _factories[factory.ModelType] = factory;
            }

            _buffer = new List<byte>();

            _sessionStorage = BlindAssertions.AssertNotNull(sessionStorage);
            _persistence = BlindAssertions.AssertNotNull(persistence);
            _request = BlindAssertions.AssertNotNull(request);

            _request.SerializationRequested += SerializeAll;
        }

        private void SerializeAll()
        {
            // Saves from the request always go through the public method with logging on.
            var base64 = GetGameStateAsBase64(true);

            _persistence.WriteImmediate(new PersistentGameSave { Base64GameData = base64 });
        }

        public string GetGameStateAsBase64(bool printLog = false)
        {
            _buffer.Clear();
            
            // Game data
            _buffer.AddRange(_sessionStorage.Value.GameSessionDescription.GetDescriptionBytes());

            // Models data
            var sb = new StringBuilder();
            try
            {
                foreach (var kvp in _storageLookup)
                {
                    sb.AppendLine(kvp.Key.Name);
                
                    // The block header uses the type's position in the full index list, not its
                    // position in this dictionary.
                    SerializeStorage(kvp.Value, _indices.IndexOf(kvp.Key), _buffer, sb);
                
                    sb.AppendLine();
                }
            }
            catch (SerializationException e)
            {
                // A failure in any storage is logged with the exception's serialization log and
                // inner message, then rethrown, so SerializeAll writes nothing.
                BlindLog.Error(
                    "Serialization failed. Details below.");

                BlindLog.Error(e.Message);          // Details
                BlindLog.Error(e.SerializationLog); // Serialization log
                BlindLog.Error(e.InnerException?.Message ?? "No inner exception."); // Inner exception
                
                throw;
            }

            if (printLog)
            {
                BlindLog.Info(sb.ToString());
            }

            // BitConverter writes in the machine's byte order, so the string is read back
            // correctly only on a machine with the same order.
            return Convert.ToBase64String(_buffer.ToArray());
        }

        public void DeserializeAll(string base64)
        {
            // Unsubscribe listeners prior to modifying the storage.
            var unsetReferences = new Dictionary<ISerializableModel, ISerializedStorage>();

            // Storages stay silent while models are created and added.
            foreach (var storage in _storageLookup.Values)
            {
                storage.SuppressNotifications = true;
            }

            var bytes = Convert.FromBase64String(base64);
            var index = 0;

            // The session description consumes its own bytes and moves index to the start of the
            // first storage block.
            _sessionStorage.Value.GameSessionDescription.SetDescriptionBytes(bytes, ref index);
            var log = new StringBuilder();
            
            while (index < bytes.Length)
            {
                // Reads the type index. A type without a registered factory or serializable
                // storage makes the dictionary lookups below throw KeyNotFoundException.
                var type = _indices[BitConverter.ToInt32(bytes, index)];
                
                log.AppendLine($"{type}");
                
                // Next comes an int - model count
                index += 4;
                var count = BitConverter.ToInt32(bytes, index);

                // Have index move to another region.
                index += 4;

                var factory = _factories[type];
                var storage = _storageLookup[type];

                for (var i = 0; i < count; i++)
                {
                    log.Append($"  {i:00}. ");
                    
                    // Four bytes in each are the ID
                    var id = BitConverter.ToInt32(bytes, index);

                    // Have index move to another region.
                    index += 4;

                    // Consume N bytes depending on the model.
                    ISerializableModel deserializedModel;
                    try
                    {
                        // The factory reads the model's bytes from the shared array and advances
                        // index past them. The next id is read from wherever it stops, so it must
                        // consume exactly its own bytes.
                        deserializedModel = factory.Create(id, bytes, ref index, log);
                    }
                    catch (SerializationException e)
                    {
                        BlindLog.Error($"Deserialization failed when trying to deserialize {type}, at the " +
                                       $"stage of object number {i} (id: {id}).");
                        
                        BlindLog.Error(e.Message);          // Details
                        BlindLog.Error(e.SerializationLog); // Serialization log
                        BlindLog.Error(e.InnerException?.Message ?? "No inner exception."); // Inner exception
                        
                        throw;
                    }
                    // Models are only collected here. They are added after every block is read, so
                    // all storages are filled before any is notified.
                    unsetReferences[deserializedModel] = storage;
                    log.AppendLine();
                }
                log.AppendLine();
            }
            
            BlindLog.Info(log.ToString());

            foreach (var kvp in unsetReferences)
            {
                kvp.Value.Add(kvp.Key);
            }

            foreach (var kvp in _storageLookup.Values)
            {
                // Runs only after every storage holds its models, and before notifications are
                // turned back on.
                kvp.NotifySerializationFinished();
            }

            foreach (var kvp in _storageLookup.Values)
            {
                kvp.SuppressNotifications = false;
            }
        }

        private static void SerializeStorage(IStorage storage, int typeId, List<byte> buffer, StringBuilder log)
        {
            // Example block for two models of type index 3: 03 00 00 00, then 02 00 00 00, then
            // both models' bytes.
            buffer.AddRange(BitConverter.GetBytes(typeId));
            buffer.AddRange(BitConverter.GetBytes(storage.Models.Count));
            foreach (var model in storage.Models)
            {
                Serializer.Serialize(model as ISerializableModel, buffer, log);
            }
        }

        public void Dispose()
        {
            _request.SerializationRequested -= SerializeAll;
        }
    }
}
