/*
 * Stores one table's entries in a dictionary shared with the repository and with other tables,
 * keyed by table name, instance id and value header. The instance and header lists define a grid:
 * adding either one adds an empty value list for every pairing with the other. Once both are in
 * place, each cell of the grid therefore has a key. Writes index the dictionary directly and throw
 * for a missing key, while value reads and deletes tolerate missing keys.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Utilities.Logging;

namespace Ralvevik.DataManagement.TableStructure
{
    public sealed class Table : ITable
    {
        public string TableName { get; }

        public IReadOnlyList<string> Instances => _instances;
        public IReadOnlyList<string> ValueHeaders => _valueHeaders;

        private readonly IDictionary<DataIndex, List<string>> _database;
        private readonly List<string> _instances;
        private readonly List<string> _valueHeaders;

        /// <summary>
        /// The dictionary is shared, not owned, so entries of other tables sit in the same map
        /// under different table names.
        /// </summary>
        public Table(string tableName, IDictionary<DataIndex, List<string>> database)
        {
            TableName = tableName;
            _database = BlindAssertions.AssertNotNull(database);
            _instances = new List<string>();
            _valueHeaders = new List<string>();
        }

        public Table CreateInstance(string instanceId)
        {
            // Example: with headers hp and speed, creating instance orc adds empty lists at
            // (table, orc, hp) and (table, orc, speed).
            _instances.Add(instanceId);

            for (var i = 0; i < _valueHeaders.Count; i++)
                _database.Add(new DataIndex(TableName, instanceId, _valueHeaders[i]), new List<string>());

            return this;
        }

        public Table DeleteInstance(string instanceId)
        {
            // Keys are removed only if the id was listed, so deleting an unknown instance does
            // nothing.
            if (_instances.Remove(instanceId))
            {
                for (var i = 0; i < _valueHeaders.Count; i++)
                    _database.Remove(new DataIndex(TableName, instanceId, _valueHeaders[i]));
            }

            return this;
        }

        public Table CreateValueHeader(string valueHeader)
        {
            _valueHeaders.Add(valueHeader);

            for (var i = 0; i < _instances.Count; i++)
                _database.Add(new DataIndex(TableName, _instances[i], valueHeader), new List<string>());

            return this;
        }

        public Table CreateValues(string instanceId, string valueHeader, params string[] values)
        {
            // Replaces the stored list's contents in place, so records already handed out see the
            // new values; throws KeyNotFoundException if the instance or header was never created.
            var record = _database[new DataIndex(TableName, instanceId, valueHeader)];

            record.Clear();
            record.AddRange(values);

            return this;
        }

        public Table AppendValues(string instanceId, string valueHeader, params string[] values)
        {
            // Appends to the existing list, which is how repeated CSV rows for one instance build
            // up multi-value records.
            _database[new DataIndex(TableName, instanceId, valueHeader)].AddRange(values);

            return this;
        }

        public Table DeleteValues(string instanceId, string valueHeader)
        {
            // Empties the list but keeps the key, so later reads return an empty record without
            // logging.
            if (_database.TryGetValue(new DataIndex(TableName, instanceId, valueHeader), out var record))
                record.Clear();

            return this;
        }

        public DataRecord ReadValues(string instanceId, string valueHeader)
        {
            var index = new DataIndex(TableName, instanceId, valueHeader);

            if (!_database.TryGetValue(index, out var record))
            {
                BlindLog.Error($"There's no value present in table: {TableName} for index: {index.ToString()}!");
                return DataRecord.Empty;
            }
            
            return new DataRecord(record);
        }

        public Table Clear()
        {
            // Iterates backward because DeleteInstance removes entries from the list being walked.
            for (var i = _instances.Count - 1; i >= 0; i--)
                DeleteInstance(_instances[i]);
            
            _valueHeaders.Clear();

            return this;
        }
    }
}
