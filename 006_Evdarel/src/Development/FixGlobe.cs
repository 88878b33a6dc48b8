/*
 * Copies local scale, rotation and position from transforms under _globeMesh onto a hierarchy,
 * matching nodes by their child-name path.
 */
using UnityEngine;

namespace Evdarel.Development
{
    public sealed class FixGlobe : MonoBehaviour 
    {
        [SerializeField] private GameObject _globeMesh = null;

        [ContextMenu("Fix and remove")]
        private void FixAndRemove()
        {
        }

        private void Fix(Transform root, string path)
        {
            foreach (Transform rootChild in root)
            {
                // With an empty path the key starts with "/", so Trim turns "/A/B" into "A/B". A
                // child with no match is skipped together with its whole subtree.
                var key = path + "/" + rootChild.name;
                var source = _globeMesh.transform.Find(key.Trim('/'));
                if (source == null) continue;
                rootChild.localScale = source.localScale;
                rootChild.localRotation = source.localRotation;
                rootChild.localPosition = source.localPosition;
                
                Fix(rootChild, key);
            }
        }
    }
}
