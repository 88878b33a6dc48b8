/*
 * Storages of serialized models add a DeserializationFinished event and a call that reports
 * finished serialization.
 */
using System;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;
using UnityEngine;
using Zenject;

namespace Ralvevik.MVRP.Serialization {
    public interface ISerializedStorage : IStorage {
        event Action DeserializationFinished;
        void NotifySerializationFinished();
    }
}
