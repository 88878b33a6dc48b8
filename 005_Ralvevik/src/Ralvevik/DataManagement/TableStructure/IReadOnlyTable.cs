/*
 * Gives a read-only view of a table's name, instance ids, value headers and keyed values.
 */
using System.Collections.Generic;

namespace Ralvevik.DataManagement.TableStructure
{
    public interface IReadOnlyTable
    {
        string TableName { get; }
        IReadOnlyList<string> Instances { get; }
        IReadOnlyList<string> ValueHeaders { get; }

        DataRecord ReadValues(string instanceId, string valueHeader);
    }
}
