/*
 * Adds mutating operations to the read-only table view. Each one returns the concrete table so
 * calls can be chained.
 */
namespace Ralvevik.DataManagement.TableStructure
{
    public interface ITable : IReadOnlyTable
    {
        Table CreateInstance(string instanceId);
        Table DeleteInstance(string instanceId);
        Table CreateValueHeader(string valueHeader);
        Table CreateValues(string instanceId, string valueHeader, params string[] values);

        Table AppendValues(string instanceId, string valueHeader, params string[] values);
        Table DeleteValues(string instanceId, string valueHeader);
        Table Clear();
    }
}
