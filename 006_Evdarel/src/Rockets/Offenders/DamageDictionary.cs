/*
 * Wraps a read-only map of int keys to int damage values and converts it to and from a flat byte
 * layout. The layout is a 4-byte entry count followed by each key and value as 4-byte ints.
 * Deserialize reads that same sequence: count first, then key/value pairs.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Evdarel.Utilities;

namespace Evdarel.Rockets.Offenders
{
    public sealed class DamageDictionary : ReadOnlyDictionaryWrapper<int, int>
    {
        public DamageDictionary(IReadOnlyDictionary<int, int> dictionary) : base(dictionary)
        {
        }

        public byte[] Serialize()
        {
            // One int holds the count and two ints hold each entry; for example, 3 entries need 4
            // * (3 * 2 + 1) = 28 bytes.
            byte[] entries = new byte[4 * (Count * 2 + 1)];

            Array.Copy(BitConverter.GetBytes(Count), 0, entries, 0, 4);
            int index = 4;
            
            foreach (KeyValuePair<int, int> pair in this)
            {
                Array.Copy(BitConverter.GetBytes(pair.Key), 0, entries, index, 4);
                index += 4;
                Array.Copy(BitConverter.GetBytes(pair.Value), 0, entries, index, 4);
                index += 4;
            }

            return entries;
        }
        
        public static DamageDictionary Deserialize(ByteArrayConverter converter)
        {
            int count = converter.ReadInt();

            Dictionary<int, int> dictionary = new Dictionary<int, int>(count);
            for (int i = 0; i < count; i++)
            {
                // C# evaluates arguments left to right, so the first int read is the key and the
                // second is the value. A repeated key makes Add throw.
                dictionary.Add(converter.ReadInt(), converter.ReadInt());
            }

            return new DamageDictionary(dictionary);
        }
    }
}
