using System;
using UnityEngine;

namespace Evdarel.VisualEffects.VFX
{
    /// <summary>
    /// Marks a string field that holds the id of a visual effect known to the IVFXFactory.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class VFXIdAttribute : PropertyAttribute
    {
    }
}
