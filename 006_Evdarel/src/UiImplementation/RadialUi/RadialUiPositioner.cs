/*
 * Lays radial menu buttons out around a circle. It works out the angle one button covers from its
 * size and the menu radius, then splits the rest of the circle into equal spacers. An extra spacer
 * goes wherever neighbouring options belong to different groups. Init must run first, because it
 * creates the collections and measures the button.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Evdarel.UiImplementation.RadialUi
{
    [System.Serializable]
    public class RadialUiPositioner
    {
        [SerializeField] private float _firstOptionAngle;
        [SerializeField] private float _menuRadius;
        [SerializeField] private float _globeOffset;
        [SerializeField] private RectTransform _buttonRectTransform;

        private HashSet<RadialUiGroup> _groups;
        private float _buttonRadius;

        private float _optionAngle;
        private float _spacerAngle;

        private List<Vector3> _buttonsPositions;

        public void Init()
        {
            // Button radius in world units: half the rect width times the lossy X scale.
            _buttonRadius = _buttonRectTransform.rect.width * _buttonRectTransform.lossyScale.x / 2;
            _groups = new HashSet<RadialUiGroup>();

            _buttonsPositions = new List<Vector3>();
        }

        private void RecalculateAngles(IReadOnlyList<RadialUiButtonData> options)
        {
            int count = options.Count;
            int groupSpacerCount = GetGroupSpacerCount(options);

            // Angle one button covers at the menu radius. With button radius 1 and menu radius 5,
            // atan(0.2) is about 11.3°, so a button covers about 22.6°.
            _optionAngle = (Mathf.Atan2(_buttonRadius, _menuRadius) * 2) * Mathf.Rad2Deg;
            float remainingAngle = 360f - _optionAngle * count;
            // With 4 options in 2 groups there are 6 spacers: one after each option plus one at
            // each of the 2 group boundaries. At 22.6° per option, (360 − 90.4) / 6 gives about
            // 44.9° each. This matches the layout only when each group's options sit next to each
            // other.
            _spacerAngle = remainingAngle / (count + groupSpacerCount);
        }

        public List<Vector3> CalculateOptionsPosition(IReadOnlyList<RadialUiButtonData> options)
        {
            RecalculateAngles(options);
            _buttonsPositions.Clear();

            float angle = _firstOptionAngle;
            float nextAngleKick = _spacerAngle + _optionAngle;

            for (int i = 0; i < options.Count; i++)
            {
                _buttonsPositions.Add(AngleToPosition(angle));
                // The last option is compared with the first, so the gap where the circle wraps
                // around is widened too.
                if (IsNextOptionOfDifferentGroup(options, i))
                {
                    angle += _spacerAngle;
                }

                angle += nextAngleKick;
            }

            // The same list is returned on every call and cleared on the next one.
            return _buttonsPositions;
        }

        public void PositionUi(Transform transform, Vector3 pos)
        {
            // The direction runs from the world origin, so the UI is pushed _globeOffset further
            // out along it and turned to face away from the origin.
            var dir = pos.normalized;
            transform.position = pos + dir * _globeOffset;
            transform.forward = dir;
        }

        private int GetGroupSpacerCount(IReadOnlyList<RadialUiButtonData> options)
        {
            _groups.Clear();

            for (int groupIndex = 0; groupIndex < options.Count; groupIndex++)
            {
                _groups.Add(options[groupIndex].Group);
            }

            // A single group has no boundaries, so it gets no extra spacers.
            if (_groups.Count == 1)
                return 0;

            return _groups.Count;
        }

        private bool IsNextOptionOfDifferentGroup(IReadOnlyList<RadialUiButtonData> options, int id)
        {
            return options[id].Group != options[(id + 1) % options.Count].Group;
        }

        private Vector3 AngleToPosition(float angle)
        {
            Vector3 pos = Vector3.zero;
            // Angle 0 maps to (radius, 0, 0) and angle 90 maps to (0, radius, 0) in the XY plane.
            pos.x = _menuRadius * Mathf.Cos(angle * Mathf.Deg2Rad);
            pos.y = _menuRadius * Mathf.Sin(angle * Mathf.Deg2Rad);
            return pos;
        }
    }
}
