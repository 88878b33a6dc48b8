/*
 * Serializable models add a type id and build and apply byte patches selected by a 64-bit mask.
 */
using System;

namespace Ralvevik.MVRP.Model {
    public interface ISerializableModel : IModel {
        event Action<ISerializableModel> NeedsImmediateReplication;
        String TypeId { get; }
        Byte[] GetPatchByMask(UInt64 mask, System.Text.StringBuilder log);
        void ApplyPatch(UInt64 mask, ByteArrayConverter patch, System.Text.StringBuilder log);
    }
}
