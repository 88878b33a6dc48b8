/*
 * Field attribute for Unity carrying three settable options: whether to show the parent label, a
 * custom parent label, and whether to show child labels.
 */
using System;
using UnityEngine;

namespace Ralvevik.BlindUtilities.Attributes {
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class OneLinePropertyAttribute : PropertyAttribute {
        public bool ShowParentLabel { get; set; }
        public string CustomParentLabel { get; set; }
        public bool ShowChildrenLabel { get; set; }
    }
}
