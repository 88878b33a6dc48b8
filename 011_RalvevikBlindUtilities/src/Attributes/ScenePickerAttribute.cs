namespace Ralvevik.BlindUtilities.Attributes {
    using System;
    using UnityEngine;

    /// <summary>
    /// Scene for scene resolution.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ScenePickerAttribute : PropertyAttribute { }
}
