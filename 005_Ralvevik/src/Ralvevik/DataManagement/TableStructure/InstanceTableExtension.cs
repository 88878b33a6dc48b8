/*
 * Supports tables with a single instance whose id equals the table name, routing each
 * instance-level call through that id. MakeSingleInstance must run before values are written,
 * because writes look up keys that only CreateInstance and CreateValueHeader add.
 */
namespace Ralvevik.DataManagement.TableStructure
{
    public static class InstanceTableExtension
    {
        public static ITable MakeSingleInstance(this ITable table) => table.CreateInstance(table.TableName);
        public static ITable CreateInstanceValues(this ITable table, string valueHeader, params string[] values) =>
            table.CreateValues(table.TableName, valueHeader, values);

        public static ITable AppendInstanceValues(this ITable table, string valueHeader, params string[] values) =>
            table.AppendValues(table.TableName, valueHeader, values);

        public static ITable DeleteInstanceValues(this ITable table, string valueHeader) =>
            table.DeleteValues(table.TableName, valueHeader);

        public static DataRecord ReadInstanceValues(this ITable table, string valueHeader) =>
            table.ReadValues(table.TableName, valueHeader);
    }
}
