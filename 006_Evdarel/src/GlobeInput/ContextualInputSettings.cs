/*
 * Asset holding the settings that globe input uses to pick its physics targets: a sphere-cast
 * radius, a layer mask for anything clickable, and a list that maps position constraints to
 * layers. GetMaskForConstraint turns a constraint into a mask by checking the constraint's flags
 * against that list.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.Attributes;
using UnityEngine;

namespace Evdarel.GlobeInput
{
    [CreateAssetMenu(fileName = "ContextualInputSettings", menuName = "FS/Contextual input settings", order = 0)]
    public class ContextualInputSettings : ScriptableObject, IContextualInputSettings
    {
        public float SphereCastRadius => _sphereCastRadius;

        /// <summary>
        /// Turns a constraint into a physics layer mask. AnyPhysicalObject and Nowhere return at once.
        /// Any other value is read as flags, and the layers of every mapping it contains are OR-ed
        /// together.
        /// </summary>
        public LayerMask GetMaskForConstraint(ExpectedPositionConstraint constraint)
        {
            if (constraint == ExpectedPositionConstraint.AnyPhysicalObject)
                return _clickableMask;
            if (constraint == ExpectedPositionConstraint.Nowhere)
                return 0;

            LayerMask mask = 0;
            // Example: with the constraint A|B and mappings A→layer 8 and B→layer 9, the mask has
            // bits 8 and 9 set. A mapping whose constraint is 0 matches every value, because
            // HasFlag(0) is always true. An empty list yields mask 0.
            for (var index = 0; index < _constraintToLayerMapping.Count; index++)
            {
                ConstraintMaskPair mapping = _constraintToLayerMapping[index];
                if (constraint.HasFlag(mapping.Constraint))
                    mask |= mapping.Layer;
            }

            return mask;
        }

        /// <summary>
        /// Returned unchanged for AnyPhysicalObject and never merged with the mapping layers.
        /// </summary>
        [SerializeField] private LayerMask _clickableMask;
        [SerializeField] private float _sphereCastRadius;

        [SerializeField, OneLineProperty]
        private List<ConstraintMaskPair> _constraintToLayerMapping;

        [Serializable]
        private struct ConstraintMaskPair
        {
            public ExpectedPositionConstraint Constraint => _constraint;

            public LayerMask Layer => _layer;

            [SerializeField] private ExpectedPositionConstraint _constraint;

            [SerializeField] private LayerMask _layer;
        }
    }
}
