using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Ralvevik.MVRP.Model {
    /// <summary>
    /// Reads values in sequence from a byte array, in the layouts BitConverter and BitConverterExtended
    /// write: 4-byte int and float, 1-byte bool, a string as its UTF-8 byte count then the bytes, an
    /// int list as its count then the ints, a Vector3 as x, y, z floats.
    /// </summary>
    public sealed class ByteArrayConverter {
        private readonly byte[] _bytes;

        public ByteArrayConverter(byte[] bytes, int index = 0) {
            _bytes = bytes;
            Index = index;
        }

        /// <summary>
        /// Where the next read starts.
        /// </summary>
        public int Index { get; private set; }

        public int ReadInt() {
            var value = BitConverter.ToInt32(_bytes, Index);
            Index += 4;
            return value;
        }

        public float ReadFloat() {
            var value = BitConverter.ToSingle(_bytes, Index);
            Index += 4;
            return value;
        }

        public bool ReadBool() {
            var value = BitConverter.ToBoolean(_bytes, Index);
            Index += 1;
            return value;
        }

        public string ReadString() {
            var length = ReadInt();
            var value = Encoding.UTF8.GetString(_bytes, Index, length);
            Index += length;
            return value;
        }

        /// <summary>
        /// Replaces the list's items with a count and that many ints.
        /// </summary>
        public void ReadIntArray(IList<int> target) {
            target.Clear();
            for (var count = ReadInt(); count > 0; count--) {
                target.Add(ReadInt());
            }
        }

        public Vector3 ReadVector3() => new Vector3(ReadFloat(), ReadFloat(), ReadFloat());
    }
}
