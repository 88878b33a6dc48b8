using System.IO;
using UnityEngine;

namespace Ralvevik.BlindUtilities.ConversionUtilities
{
    /// <summary>
    /// Vectors as their components in order, each a 4-byte float.
    /// </summary>
    public static class BinaryWriterExtensions
    {
        public static void Write(this BinaryWriter writer, Vector3 value)
        {
            writer.Write(value.x);
            writer.Write(value.y);
            writer.Write(value.z);
        }

        public static void Write(this BinaryWriter writer, Vector2 value)
        {
            writer.Write(value.x);
            writer.Write(value.y);
        }
    }
}
