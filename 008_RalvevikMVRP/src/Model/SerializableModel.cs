using System;
using System.Collections.Generic;
using System.Text;
using Ralvevik.MVRP.Exceptions;

namespace Ralvevik.MVRP.Model {
    /// <summary>
    /// A model saved as the bytes of its SerializationStrategy entries, in list order. Bit i of a mask
    /// selects entry i; entries past the 64th go with a full mask.
    /// </summary>
    public abstract class SerializableModel<TModel> : Model<TModel>, ISerializableModel {
        protected SerializableModel(int id) : base(id) { }

        public event Action<ISerializableModel> NeedsImmediateReplication;

        public string TypeId => typeof(TModel).FullName;

        protected abstract List<PropertySerialization> SerializationStrategy { get; }

        public byte[] GetPatchByMask(ulong mask, StringBuilder log) {
            var patch = new List<byte>();
            Run(mask, log, "writing", entry => {
                var bytes = entry.Serialize();
                patch.AddRange(bytes);
                return bytes.Length;
            });
            return patch.ToArray();
        }

        public void ApplyPatch(ulong mask, ByteArrayConverter patch, StringBuilder log) {
            Run(mask, log, "reading", entry => {
                var start = patch.Index;
                entry.Deserialize(patch);
                return patch.Index - start;
            });
        }

        private void Run(ulong mask, StringBuilder log, string what, Func<PropertySerialization, int> step) {
            var strategy = SerializationStrategy;
            for (var i = 0; i < strategy.Count; i++) {
                if (i < 64 ? (mask >> i & 1UL) == 0 : mask != ulong.MaxValue) {
                    continue;
                }

                try {
                    var count = step(strategy[i]);
                    log?.Append(strategy[i].Label).Append('(').Append(count).Append(") ");
                } catch (Exception e) when (!(e is SerializationException)) {
                    throw new SerializationException($"{TypeId} {Id}: {what} {strategy[i].Label} failed.", log?.ToString(), e);
                }
            }
        }
    }

    /// <summary>
    /// How one piece of a model's state becomes bytes (getter) and is read back (setter).
    /// </summary>
    public class PropertySerialization {
        /// <summary>
        /// An entry that writes and reads no bytes.
        /// </summary>
        public static readonly PropertySerialization LinkToCloneSource =
            new PropertySerialization(nameof(LinkToCloneSource), Array.Empty<byte>, _ => { });

        private readonly Func<byte[]> _getter;
        private readonly Action<ByteArrayConverter> _setter;

        public PropertySerialization(string label, Func<byte[]> getter, Action<ByteArrayConverter> setter) {
            Label = label;
            _getter = getter;
            _setter = setter;
        }

        public string Label { get; }

        public byte[] Serialize() => _getter();

        public void Deserialize(ByteArrayConverter converter) => _setter(converter);
    }
}
