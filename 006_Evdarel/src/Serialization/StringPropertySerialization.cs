/*
 * Serializes a string property as a four-byte length prefix followed by the string's bytes from
 * ToBytes, and reads it back through the converter's ReadString.
 */
using Ralvevik.MVRP.Model;
using Evdarel.Utilities;
using System;

namespace Evdarel.Serialization
{
    public class StringPropertySerialization : PropertySerialization
    {
        public StringPropertySerialization(string name, Func<string> getter, Action<string> setter) 
            : base(name, () => GetStringBytes(getter), c => SetStringBytes(c, setter)) { }

        private static byte[] GetStringBytes(Func<string> get)
        {
            var value = get().ToBytes();
            // The prefix counts encoded bytes, not characters.
            var result = new byte[value.Length + 4];
            
            Array.Copy(BitConverter.GetBytes(value.Length), 0, result, 0, 4);
            Array.Copy(value, 0, result, 4, value.Length);
            
            return result;
        }

        private static void SetStringBytes(ByteArrayConverter converter, Action<string> set) => set(converter.ReadString());
    }
}
