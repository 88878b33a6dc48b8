/*
 * Factories rebuild serializable models from a byte buffer, reading at an index passed by
 * reference, which the factory may advance.
 */
using System;
using System.Text;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;
using UnityEngine;
using Zenject;

namespace Ralvevik.MVRP.Serialization {
    public interface ISerializableModelFactory {
        Type ModelType { get; }
        ISerializableModel Create(Int32 id, Byte[] buffer, ref Int32 index, StringBuilder log);
    }

    public interface ISerializableModelFactory<TSerializableModel> : ISerializableModelFactory where TSerializableModel : ISerializableModel {
        /// <summary>
        /// The new modifier hides the untyped Create with a typed result, and the next member adds
        /// a hook for finished deserialization.
        /// </summary>
        new TSerializableModel Create(Int32 id, Byte[] buffer, ref Int32 index, StringBuilder log);

        void NotifyDeserializationFinished(TSerializableModel model);
    }
}
