/*
 * Builds a three-part key of table, instance and value names that compares case-insensitively,
 * because each part is lowercased when the key is constructed. Equality, both equality operators
 * and the hash code all use the same three lowercased strings, so two keys built from differently
 * cased names land on the same dictionary entry.
 */
using System;

namespace Ralvevik.DataManagement
{
    public readonly struct DataIndex : IEquatable<DataIndex>
    {
        public readonly string TableName;
        public readonly string InstanceId;
        public readonly string ValueName;

        /// <summary>
        /// A null argument throws here on ToLower, so the null checks in GetHashCode only matter
        /// for a default-constructed struct.
        /// </summary>
        public DataIndex(string tableName, string instanceId, string valueName)
        {
            TableName = tableName.ToLower();
            InstanceId = instanceId.ToLower();
            ValueName = valueName.ToLower();
        }

        public static bool operator ==(DataIndex left, DataIndex right) => left.Equals(right);
        public static bool operator !=(DataIndex left, DataIndex right) => !left.Equals(right);

        public bool Equals(DataIndex other) =>
            TableName == other.TableName && InstanceId == other.InstanceId && ValueName == other.ValueName;

        public override bool Equals(object obj) => obj is DataIndex other && Equals(other);

        public override int GetHashCode()
        {
            // Mixes the three hashes by multiply-and-xor with 397; unchecked lets the
            // multiplication wrap on overflow rather than throw.
            unchecked {
                var hashCode = TableName != null ? TableName.GetHashCode() : 0;

                hashCode = hashCode * 397 ^ (InstanceId != null ? InstanceId.GetHashCode() : 0);
                hashCode = hashCode * 397 ^ (ValueName != null ? ValueName.GetHashCode() : 0);

                return hashCode;
            }
        }

        public override string ToString() => $"System: {TableName}, ID: {InstanceId}, Field: {ValueName}";
    }
}
