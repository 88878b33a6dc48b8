/*
 * Owns one flat dictionary from lowercased table, instance and value keys to string lists, plus a
 * registry of tables by name. Each table created here receives that same dictionary, so values
 * written through a table are visible to this repository's Read overloads. Reads that miss log an
 * error and return the empty record.
 */
using System.Collections.Generic;
using Ralvevik.DataManagement.TableStructure;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Utilities.Logging;

namespace Ralvevik.DataManagement
{
    public sealed class DataRepository : IDataRepositoryReader
    {
        private readonly Dictionary<DataIndex, List<string>> _database;
        private readonly Dictionary<string, Table> _tables;

        public DataRepository()
        {
            _database = new Dictionary<DataIndex, List<string>>();
            _tables = new Dictionary<string, Table>();
        }

        public DataRecord Read(string tableName, string instanceId, string valueName) => 
            Read(new DataIndex(tableName, instanceId, valueName));

        /// <summary>
        /// Uses the table name as the instance id, which matches tables made single-instance, whose
        /// one instance shares the table's name.
        /// </summary>
        public DataRecord Read(string tableName, string valueName) => 
            Read(new DataIndex(tableName, tableName, valueName));

        public DataRecord Read(DataIndex index)
        {
            if (!_database.TryGetValue(index, out var record))
            {
                BlindLog.Error($"There's no value present for index: {index.ToString()}!");
                return DataRecord.Empty;
            }
            
            // Wraps the stored list itself, so later writes through the table show up in a record
            // a caller already holds.
            return new DataRecord(record);
        }

        /// <summary>
        /// Table lookups use the name exactly as given, not lowercased, and throw
        /// KeyNotFoundException for an unknown table.
        /// </summary>
        public IReadOnlyList<string> GetValueHeaders(string table) => _tables[table].ValueHeaders;
        public IReadOnlyList<string> GetInstances(string table) => _tables[table].Instances;

        public IReadOnlyCollection<Table> GetTables() => _tables.Values;
        public bool ContainsTable(string table) => _tables.ContainsKey(table);
        
        public IReadOnlyTable GetReadOnlyTable(string table) => _tables[table];
        
        public Table GetTable(string table) => _tables[table];
        /// <summary>
        /// Dictionary.Add throws ArgumentException for an existing name; the CSV parser reports
        /// that as a duplicate.
        /// </summary>
        public Table CreateTable(string table)
        {
            var createdTable = new Table(table, _database);
            _tables.Add(table, createdTable);
            
            return createdTable;
        }

        /// <summary>
        /// Clears the table first so its entries leave the shared dictionary before the table is
        /// unregistered.
        /// </summary>
        public void RemoveTable(Table table)
        {
            table.Clear();
            _tables.Remove(table.TableName);
        }
    }
}
