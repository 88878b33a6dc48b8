/*
 * Sealed, data-free Unity property attribute that may only mark fields.
 */
using System;
using UnityEngine;

namespace Ralvevik.BlindUtilities.Attributes {
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UnrollProperty : PropertyAttribute {
    }
}
