using System;
using UnityEngine;

namespace Evdarel.ColorPalette
{
    /// <summary>
    /// Marks a string field that holds the id of a colour or colour group of the palette.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ColorIdAttribute : PropertyAttribute
    {
    }
}
