/*
 * Serializable model holding two lists: rocket hit history and dirty bomb hits. Each list is
 * stored as a 4-byte count followed by packed floats per entry. Only the injected constructor
 * registers these serialize/deserialize pairs, each under its property name. A model built with
 * just an id therefore has an empty serialization strategy. The reactive presenter looks up
 * DirtyBombHits by the same property name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Ralvevik.MVRP.Model;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Rockets.Offenders
{
    [UsedImplicitly]
    public class OffendersHitHistoryModel : SerializableModel<OffendersHitHistoryModel>, IOffendersHitHistory
    {
        private CollectionProperty<HitHistoryEntry> _hitHistory;
        public IList<HitHistoryEntry> HitHistory
        {
            get => _hitHistory.Collection;
            set => _hitHistory = new CollectionProperty<HitHistoryEntry>(_hitHistory.Collection, value);
        }
        
        private CollectionProperty<DirtyBombHitEntry> _dirtyBombHits;
        public IList<DirtyBombHitEntry> DirtyBombHits
        {
            get => _dirtyBombHits.Collection;
            set => _dirtyBombHits = new CollectionProperty<DirtyBombHitEntry>(_dirtyBombHits.Collection, value);
        }

        /// <summary>
        /// Filled only by the injected constructor.
        /// </summary>
        protected sealed override List<PropertySerialization> SerializationStrategy { get; } = new List<PropertySerialization>();
        
        public OffendersHitHistoryModel(int id) : base(id)
        {
            _hitHistory = new CollectionProperty<HitHistoryEntry>();
            _dirtyBombHits = new CollectionProperty<DirtyBombHitEntry>();
            
            // The property getters dereference these fields, so both collections are created
            // before the model is registered.
            RegisterDataStreams(this);
        }
        
        [Inject]
        public OffendersHitHistoryModel(int id, Serialization.SerializationUtility serializationUtility) : this(id)
        {
            SerializationStrategy.Add(new PropertySerialization(nameof(HitHistory), SerializeHitHistory, DeserializeHitHistory));
            SerializationStrategy.Add(new PropertySerialization(nameof(DirtyBombHits), SerializeDirtyBombImpacts, DeserializeDirtyBombImpacts));
        }

        private byte[] SerializeHitHistory()
        {
            // The count takes 4 bytes and each entry takes four 4-byte floats (x, y, z, radius);
            // for example, 2 entries need 36 bytes. SpawnImpactSphere is not written.
            int downloadedHistorySize = 4 + HitHistory.Count * (4 /* Bytes */ * 4 /* Floats */);
            MemoryStream buffer = new MemoryStream(downloadedHistorySize);
            using (BinaryWriter writer = new BinaryWriter(buffer))
            {
                writer.Write(HitHistory.Count);

                for (int i = 0; i < HitHistory.Count; i++)
                {
                    HitHistoryEntry entry = HitHistory[i];
                    writer.Write(entry.Point.x);
                    writer.Write(entry.Point.y);
                    writer.Write(entry.Point.z);

                    writer.Write(entry.Radius);
                }

                // The capacity equals the bytes written, so the returned array has no unused tail.
                // If the layout changes, the size formula must change with it.
                return buffer.GetBuffer();
            }
        }
        
        private byte[] SerializeDirtyBombImpacts()
        {
            int count = DirtyBombHits.Count;
            // Each entry takes six floats: three for position, two for the X/Y Euler angles and
            // one for scale. For example, 1 entry needs 28 bytes.
            int bufferSize = 4 + count * (4 /* Bytes */ * 6 /* Floats */);
            MemoryStream buffer = new MemoryStream(bufferSize);
            using (BinaryWriter writer = new BinaryWriter(buffer))
            {
                writer.Write(count);

                for (int i = 0; i < count; i++)
                {
                    DirtyBombHitEntry entry = DirtyBombHits[i];

                    Vector3 pos = entry.Position;
                    writer.Write(pos.x);
                    writer.Write(pos.y);
                    writer.Write(pos.z);

                    Vector2 rotationEuler = entry.XyEulerAngles;
                    writer.Write(rotationEuler.x);
                    writer.Write(rotationEuler.y);

                    float radius = entry.Scale;
                    writer.Write(radius);
                }

                return buffer.GetBuffer();
            }
        }

        /// <summary>
        /// Appends to the existing list instead of replacing it.
        /// </summary>
        private void DeserializeHitHistory(ByteArrayConverter converter)
        {
            int count = converter.ReadInt();

            for (int i = 0; i < count; i++)
            {
                // The sphere flag is not stored, so every loaded entry gets true. Arguments are
                // read left to right: point first, then radius.
                HitHistory.Add(new HitHistoryEntry(converter.ReadVector3(), converter.ReadFloat(), true));
            }
        }
        
        private void DeserializeDirtyBombImpacts(ByteArrayConverter converter)
        {
            int count = converter.ReadInt();

            for (int i = 0; i < count; i++)
            {
                // Reads in the order written: position, the two angles, then scale.
                Vector3 pos = converter.ReadVector3();
                float rX = converter.ReadFloat();
                float rY = converter.ReadFloat();
                float scale = converter.ReadFloat();
                DirtyBombHits.Add(new DirtyBombHitEntry(pos, new Vector2(rX, rY), scale));
            }
        }
        
    }
}
