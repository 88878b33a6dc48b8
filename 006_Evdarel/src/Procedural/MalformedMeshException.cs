/*
 * Exception that carries an integer error index and an array of border neighbour indices alongside
 * its message, kept in read-only fields for whoever catches it.
 */
using System;

namespace Evdarel.Procedural
{
    public sealed class MalformedMeshException : Exception
    {
        public readonly int ErrorIndex;
        public readonly int[] BorderNeighbours;
        
        public MalformedMeshException(int errorIndex, int[] borderNeighbours, string message) : base(message)
        {
            ErrorIndex = errorIndex;
            BorderNeighbours = borderNeighbours;
        }
    }
}
