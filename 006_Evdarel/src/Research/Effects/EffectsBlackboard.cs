/*
 * A typed key-value store of research effect variables, with separate float, int and bool
 * dictionaries keyed by variable name. Values arrive through generic Set or through ResearchEffect
 * records, and each successful write raises ValueModified. Only effect-based writes also push the
 * effect to the Variables stream. The nested Factory reads defaults from the "Variables" table
 * once and seeds each new blackboard with them. The store serializes to bytes and reads back in
 * the fixed order float, int, bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Model;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using UniRx;

namespace Evdarel.Research.Effects
{
    [UsedImplicitly]
    public sealed class EffectsBlackboard : IDisposable
    {
        /// <summary>
        /// Maps a value type to a boxed Dictionary&lt;string, T&gt; of that type. Only float, int
        /// and bool are registered.
        /// </summary>
        private readonly Dictionary<Type, System.Collections.IDictionary> _blackboard;
        private readonly Subject<ResearchEffect> _subscription;

        public event Action<EffectsBlackboard> ValueModified;

        public IObservable<ResearchEffect> Variables => _subscription;

        /// <summary>
        /// The constructor is private, so instances come only from Factory.Create.
        /// </summary>
        private EffectsBlackboard()
        {
            _blackboard = new Dictionary<Type, System.Collections.IDictionary>
            {
                { typeof(float), new Dictionary<string, float>() },
                { typeof(int), new Dictionary<string, int>() },
                { typeof(bool), new Dictionary<string, bool>() }
            };
            _subscription = new Subject<ResearchEffect>();
        }

        public T Get<T>(string key)
        {
            try
            {
                // The outer lookup throws KeyNotFoundException for an unregistered type. For a
                // missing key, the non-generic indexer returns null, which ?? turns into the same
                // exception. Both cases log and return default, so Get<int>("x") with no x gives
                // 0.
                return (T)(_blackboard[typeof(T)][key] ?? throw new KeyNotFoundException());
            }
            catch (KeyNotFoundException)
            {
                BlindLog.Error($"Failed to get blackboard entry of type {typeof(T)} with key {key}");
                return default;
            }
        }

        public void Set<T>(string key, T value)
        {
            try
            {
                // Adds or overwrites the entry. An unregistered T makes the type lookup throw,
                // which is logged, and ValueModified is not raised.
                _blackboard[typeof(T)][key] = value;
                ValueModified?.Invoke(this);
            }
            catch (KeyNotFoundException)
            {
                BlindLog.Error($"Blackboard doesn't accept values of type {typeof(T)}");
            }
        }

        public void Set(ResearchEffect effect)
        {
            try
            {
                _blackboard[effect.Type][effect.Key] = effect.Value;
                ValueModified?.Invoke(this);
                // Only effect writes reach Variables subscribers, and they do so after
                // ValueModified.
                _subscription.OnNext(effect);
            }
            catch (KeyNotFoundException)
            {
                BlindLog.Error($"Blackboard doesn't accept values of type {effect.Type}");
            }
        }

        public byte[] Serialize()
        {
            var buffer = new List<byte>();

            // The section order float, int, bool must match Deserialize.
            SerializeDictionary(_blackboard[typeof(float)], buffer, o => BitConverter.GetBytes((float)o));
            SerializeDictionary(_blackboard[typeof(int)], buffer, o => BitConverter.GetBytes((int)o));
            SerializeDictionary(_blackboard[typeof(bool)], buffer, o => BitConverter.GetBytes((bool)o));

            return buffer.ToArray();
        }

        private void SerializeDictionary(System.Collections.IDictionary dictionary, List<byte> buffer, Func<object, byte[]> valueSerializer)
        {
            // Each section is a 4-byte entry count. Then each entry has a 4-byte key length, the
            // UTF-8 key bytes and the value bytes: 4 for float and int, 1 for bool.
            buffer.AddRange(BitConverter.GetBytes(dictionary.Count));
            foreach (System.Collections.DictionaryEntry entry in dictionary)
            {
                var key = (string)entry.Key;
                buffer.AddRange(BitConverter.GetBytes(key.Length));
                buffer.AddRange(System.Text.Encoding.UTF8.GetBytes(key));
                buffer.AddRange(valueSerializer(entry.Value));
            }
        }

        /// <summary>
        /// Read entries overwrite existing ones, and keys absent from the stream keep their current
        /// values.
        /// </summary>
        public void Deserialize(ByteArrayConverter converter)
        {
            DeserializeDictionary<float>(converter, _blackboard[typeof(float)]);
            DeserializeDictionary<int>(converter, _blackboard[typeof(int)]);
            DeserializeDictionary<bool>(converter, _blackboard[typeof(bool)]);
        }

        private void DeserializeDictionary<TValue>(ByteArrayConverter converter, System.Collections.IDictionary dictionary)
        {
            int count = converter.ReadInt();
            // default(TValue) serves only to pick the branch. For float, int or bool it is a boxed
            // zero or false whose type pattern matches, so TValue decides which reader runs.
            TValue type = default;

            for (var i = 0; i < count; i++)
            {
                string key = converter.ReadString();
                switch (type)
                {
                    case float _:
                        dictionary[key] = converter.ReadFloat();
                        break;
                    case int _:
                        dictionary[key] = converter.ReadInt();
                        break;
                    case bool _:
                        dictionary[key] = converter.ReadBool();
                        break;
                    default:
                        BlindLog.Warning($"Unknown type {typeof(TValue)} when deserializing EffectsBlackboard with key {key}. Serialization may fail.");
                        break;
                }
            }
        }

        public void Dispose()
        {
            _subscription?.Dispose();
        }

        [UsedImplicitly]
        public class Factory
        {
            /// <summary>
            /// Read once per factory, then reused for every blackboard that Create builds.
            /// </summary>
            private readonly List<ResearchEffect> _initialValues;

            public Factory(IDataRepositoryReader reader)
            {
                _initialValues = new List<ResearchEffect>();
                var variablesTable = reader.GetReadOnlyTable("Variables");
                foreach (var instance in reader.GetInstances("Variables"))
                {
                    // ParseType returns object for an unknown name, and Make then throws
                    // ArgumentException, so a bad Type cell stops factory construction.
                    var type = ResearchEffect.ParseType(variablesTable.ReadValues(instance, "Type").Values[0]);
                    var data = variablesTable.ReadValues(instance, "Value");
                    _initialValues.Add(ResearchEffect.Make(type, instance, data));
                }
            }

            public EffectsBlackboard Create()
            {
                var bb = new EffectsBlackboard();
                foreach (var effect in _initialValues)
                {
                    // Seeding goes through Set(effect), so each default is also emitted on
                    // Variables before the blackboard is returned.
                    bb.Set(effect);
                }

                return bb;
            }
        }
    }

    /// <summary>
    /// An immutable typed value for one variable key. Make is the only way to build one, since the
    /// constructor is private.
    /// </summary>
    public class ResearchEffect
    {
        public Type Type { get; }
        public string Key { get; }
        public object Value { get; }

        private ResearchEffect(Type type, string key, object value)
        {
            Type = type;
            Key = key;
            Value = value;
        }

        /// <summary>
        /// The value is boxed as exactly int, bool or float, which matches the blackboard
        /// dictionary chosen by Type.
        /// </summary>
        public static ResearchEffect Make(Type type, string key, Ralvevik.DataManagement.DataRecord record)
        {
            if (type == typeof(int))
            {
                return new ResearchEffect(type, key, record.GetInt(0));
            }

            if (type == typeof(bool))
            {
                return new ResearchEffect(type, key, record.GetBool(false));
            }

            if (type == typeof(float))
            {
                return new ResearchEffect(type, key, record.GetFloat(0f));
            }

            throw new ArgumentException("Only allowed types of ResearchEffect are int, bool and float");
        }

        public static Type ParseType(string type)
        {
            // Names are matched case-sensitively, so "Int" falls to the default branch.
            switch (type)
            {
                case "int":
                    return typeof(int);
                case "float":
                    return typeof(float);
                case "bool":
                    return typeof(bool);
                default:
                    BlindLog.Error("Failed to parse type " + type + " when creating research effects repository.");
                    return typeof(object);
            }
        }
    }
}
