/*
 * A Unity PropertyAttribute with no members, used to tag serialized fields.
 */
using UnityEngine;

namespace Evdarel.Attributes
{
    public sealed class PreprocessorSymbolAttribute : PropertyAttribute
    {
    }
}
