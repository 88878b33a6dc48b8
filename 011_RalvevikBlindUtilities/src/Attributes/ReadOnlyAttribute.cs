/*
 * Field-only Unity property attribute carrying no data beyond its presence.
 */
using System;
using UnityEngine;

namespace Ralvevik.BlindUtilities.Attributes {
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ReadOnlyAttribute : PropertyAttribute {
    }
}
