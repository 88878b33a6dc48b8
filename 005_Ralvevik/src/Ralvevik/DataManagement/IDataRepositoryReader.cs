/*
 * Exposes the read side of the repository: keyed value lookups, a table's header and instance
 * lists, table existence and enumeration, with no method to create or remove tables.
 */
using System.Collections.Generic;
using Ralvevik.DataManagement.TableStructure;

namespace Ralvevik.DataManagement
{
    public interface IDataRepositoryReader
    {
        DataRecord Read(string tableName, string instanceId, string valueName);
        DataRecord Read(string tableName, string valueName);
        DataRecord Read(DataIndex index);

        IReadOnlyList<string> GetValueHeaders(string table);
        IReadOnlyList<string> GetInstances(string table);
        bool ContainsTable(string table);
        IReadOnlyCollection<Table> GetTables();
        IReadOnlyTable GetReadOnlyTable(string table);

    }
}
