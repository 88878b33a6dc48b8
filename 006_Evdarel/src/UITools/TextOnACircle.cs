/*
 * Bends TMP text along a circular arc. BendAndRotateText derives the arc's side, span and angular
 * offset from a direction toward the circle's centre and then redraws. The base class then calls
 * ComputeTransformationMatrix for each character to place it on the arc, rotated along the
 * tangent.
 */
using Ralvevik.BlindUtilities.Science;
using TMPro;
using UnityEngine;

namespace Evdarel.UITools
{
    public sealed class TextOnACircle : TextOnACurve
    {
        [SerializeField]
        private float _radius;

        [SerializeField]
        private float _additionalSizeScaling;

        private float _arcDegrees;
        private float _angularOffset;

        private float _radiusSign;

        protected override Matrix4x4 ComputeTransformationMatrix(float zeroToOnePos, TMP_TextInfo textInfo, int charIdx)
        {
            // Characters spread across _arcDegrees centred on _angularOffset; a character at
            // position 0.5 sits exactly at the offset.
            var currentTextCharAngle = ((zeroToOnePos - 0.5f) * _arcDegrees + _angularOffset) * Mathf.Deg2Rad;
            var cos = Mathf.Cos(currentTextCharAngle);
            var sin = Mathf.Sin(currentTextCharAngle);

            var additionalHalfSize = _radiusSign < 0f ? TextComponent.textBounds.size.y * .5f : 0f;

            // Each further line steps inward by the first line's top extent; a negative sign also
            // adds half the text height to the radius.
            var dist = (_radius + additionalHalfSize) * _radiusSign - textInfo.lineInfo[0].lineExtents.max.y * textInfo.characterInfo[charIdx].lineNumber;
            return Matrix4x4.TRS(new Vector3(cos * dist, -sin * dist),
                Quaternion.AngleAxis(-Mathf.Atan2(sin, cos) * Mathf.Rad2Deg - 90, Vector3.forward), Vector3.one);
        }

        public void BendAndRotateText(Vector3 dirToOrigin)
        {
            var text = transform;
            var up = text.up;

            var normalizedDirToCenter = dirToOrigin.normalized;
            _radiusSign = -Mathf.Sign(Vector3.Dot(up, normalizedDirToCenter));

            // Arc span is text width over radius, in degrees: width 100, radius 200, scaling 1 and
            // sign +1 give 0.5 rad, about 28.6°.
            _arcDegrees = _additionalSizeScaling * TextComponent.textBounds.size.x / _radius * _radiusSign * Mathf.Rad2Deg;

            _angularOffset = Vector2.SignedAngle(up, normalizedDirToCenter) + 90 * _radiusSign;
            UpdateText();
        }
    }
}
