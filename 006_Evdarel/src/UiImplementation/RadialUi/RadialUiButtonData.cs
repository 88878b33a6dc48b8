/*
 * Describes one radial menu entry as serialized data: its action string, its icon and circle
 * sprites, a localized label and a group. Equality and hashing look only at the action string, so
 * two entries with the same action but different sprites or labels count as equal, and a null
 * action hashes to 0.
 */
using System;
using I2.Loc;
using UnityEngine;

namespace Evdarel.UiImplementation.RadialUi
{
    [Serializable]
    public struct RadialUiButtonData : IEquatable<RadialUiButtonData>
    {
        [SerializeField] private string           _action;
        [SerializeField] private Sprite           _iconSprite;
        [SerializeField] private Sprite           _circleSprite;
        [SerializeField] private LocalizedString  _actionName;
        [SerializeField] private RadialUiGroup    _group;
        
        public string Action => _action;
        public Sprite IconSprite => _iconSprite;
        public Sprite CircleSprite => _circleSprite;
        public RadialUiGroup Group => _group;

        public LocalizedString ActionName => _actionName;

        /// <summary>
        /// Compares only the action, so this agrees with Equals and GetHashCode.
        /// </summary>
        public static bool operator ==(RadialUiButtonData a, RadialUiButtonData b) => a._action == b._action;
        public static bool operator !=(RadialUiButtonData a, RadialUiButtonData b) => !(a == b);

        public bool Equals(RadialUiButtonData other)
        {
            return _action == other._action;
        }

        public override bool Equals(object obj)
        {
            return obj is RadialUiButtonData other && Equals(other);
        }

        public override int GetHashCode()
        {
            return _action != null ? _action.GetHashCode() : 0;
        }
    }
}
