/*
 * Turns strings, vectors, and lists of ints, floats, enums and byte-serializable items into byte
 * arrays, with strings and lists led by a 4-byte count. Strings and number lists copy BitConverter
 * output into a presized array, while vectors, enums and item lists go through a BinaryWriter over
 * a MemoryStream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Ralvevik.BlindUtilities.DataUtilities;
using JetBrains.Annotations;
using UnityEngine;

namespace Ralvevik.BlindUtilities.ConversionUtilities {
    public static class BitConverterExtended {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Pure]
        public static byte[] GetBytes(string value, Encoding encoding) {
            // The prefix holds the encoded byte length, not the character count, so it depends on
            // the chosen encoding.
            var bytes = encoding.GetBytes(value);
            var length = bytes.Length;
            var final = new byte[length + 4];

            // BitConverter writes the count in the machine's byte order; an empty string yields
            // just the four count bytes.
            Array.Copy(BitConverter.GetBytes(length), 0, final, 0, 4);
            Array.Copy(bytes, 0, final, 4, length);
            return final;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Pure]
        public static byte[] GetBytes(string value) {
            // Same layout as the encoding overload with UTF-8 fixed: "ab" becomes count 2 in bytes
            // 0-3, then the two letters, six bytes in all.
            var bytes = Encoding.UTF8.GetBytes(value);
            var length = bytes.Length;
            var final = new byte[length + 4];

            Array.Copy(BitConverter.GetBytes(length), 0, final, 0, 4);
            Array.Copy(bytes, 0, final, 4, length);
            return final;
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static byte[] GetBytes(Vector3 value) {
            // Initial capacity 12 matches three 4-byte floats.
            using (var memoryStream = new MemoryStream(12)) {
                using (var writer = new BinaryWriter(memoryStream)) {
                    writer.Write(value);
                    return memoryStream.GetBuffer();
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static byte[] GetBytes(Vector2 value) {
            using (var memoryStream = new MemoryStream(8)) {
                using (var writer = new BinaryWriter(memoryStream)) {
                    writer.Write(value);
                    return memoryStream.GetBuffer();
                }
            }
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static byte[] GetIntArrayBytes(IList<int> array) {
            var count = array.Count;
            // One 4-byte slot for the count plus one per value: [5, 7] gives 12 bytes, with 2 at
            // offset 0, 5 at 4 and 7 at 8.
            var final = new byte[(count + 1) * 4];

            Array.Copy(BitConverter.GetBytes(count), 0, final, 0, 4);
            
            // Starting at 1 keeps slot 0 for the count, so element i-1 lands at offset i*4.
            for (int i = 1; i <= count; i++) {
                Array.Copy(BitConverter.GetBytes(array[i-1]), 0, final, i * 4, 4);
            }

            return final;
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static byte[] GetFloatArrayBytes(IList<float> array) {
            var count = array.Count;
            var final = new byte[(count * 4) + 4];

            Array.Copy(BitConverter.GetBytes(count), 0, final, 0, 4);
            
            for (int i = 1; i <= count; i++) {
                Array.Copy(BitConverter.GetBytes(array[i-1]), 0, final, i * 4, 4);
            }

            return final;
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static byte[] GetEnumArrayBytes<TEnum>(IReadOnlyList<TEnum> list) where TEnum : unmanaged, Enum {
            using (var memoryStream = new MemoryStream(4 * (list.Count + 1))) {
                using (var writer = new BinaryWriter(memoryStream)) {
                    writer.Write(list.Count);
                    for (int i = 0; i < list.Count; i++) {
                        // Each enum value is stored as a 32-bit int through Convert.ToInt32, after
                        // the count.
                        writer.Write(Convert.ToInt32(list[i]));
                    }
                    return memoryStream.GetBuffer();
                }
            }
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static byte[] GetByteSerializableArrayBytes<TItem>(IList<TItem> array) where TItem : ISerializableToBytes {
            // No capacity is given because item sizes are not known up front.
            using (var memoryStream = new MemoryStream()) {
                using (var writer = new BinaryWriter(memoryStream)) {
                    writer.Write(array.Count);
                    for (int i = 0; i < array.Count; i++) {
                        var bytes = array[i].GetBytes();
                        // The per-item length prefix lets a reader tell where one item's bytes end
                        // and the next begins.
                        writer.Write(bytes.Length);
                        writer.Write(bytes);
                    }

                    // ToArray returns only the bytes written, not the stream's spare capacity.
                    return memoryStream.ToArray();
                }
            }
        }
    }
}
