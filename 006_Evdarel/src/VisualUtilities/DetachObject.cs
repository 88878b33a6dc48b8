using UnityEngine;

namespace Evdarel.VisualUtilities
{
    /// <summary>
    /// Lets an object leave its parent while keeping its world pose, and later puts it back with
    /// the parent and local pose it had when this helper was created.
    /// </summary>
    public sealed class DetachObject
    {
        private readonly Transform _target;
        private readonly Transform _parent;
        private readonly Vector3 _localPosition;
        private readonly Quaternion _localRotation;
        private readonly Vector3 _localScale;

        public DetachObject(Transform target)
        {
            _target = target;
            _parent = target.parent;
            _localPosition = target.localPosition;
            _localRotation = target.localRotation;
            _localScale = target.localScale;
        }

        public void Detach()
        {
            _target.SetParent(null, true);
        }

        public void Reattach()
        {
            _target.SetParent(_parent, false);
            _target.localPosition = _localPosition;
            _target.localRotation = _localRotation;
            _target.localScale = _localScale;
        }
    }
}
