/*
 * Names a single brush or a brush group by string, with value equality over both fields so that
 * selections can be compared with Empty.
 */
using System;
using UnityEngine;

namespace Evdarel.VisualEffects.GlobeEffects
{
    [Serializable]
    public struct BrushSelection : IEquatable<BrushSelection>
    {
        [SerializeField] private bool _isGroup;
        [SerializeField] private string _name;

        /// <summary>
        /// The default value: not a group, with a null name.
        /// </summary>
        public static BrushSelection Empty => default;

        public bool IsGroup => _isGroup;
        public string Name => _name;

        public bool Equals(BrushSelection other) => _isGroup == other._isGroup && _name == other._name;

        public override bool Equals(object obj) => obj is BrushSelection other && Equals(other);

        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the multiply-and-xor combination wrap on overflow; a null name
                // contributes 0.
                return (_isGroup.GetHashCode() * 397) ^ (_name != null ? _name.GetHashCode() : 0);
            }
        }
    }
}
