using System.Collections.Generic;
using UnityEngine;

namespace Evdarel.VisualEffects.Utilities
{
    /// <summary>
    /// Gives renderers a transparent copy of each of their materials, so the alpha set through
    /// their property blocks fades them, and gives the originals back on Revert.
    /// </summary>
    public sealed class MaterialReplacer : IMaterialReplacer
    {
        private const int TRANSPARENT_QUEUE = 3000;

        private readonly Dictionary<Material, Material> _transparentCopies = new Dictionary<Material, Material>();
        private readonly Dictionary<Renderer, Material[]> _originals = new Dictionary<Renderer, Material[]>();

        public void Replace(IReadOnlyList<Renderer> renderers)
        {
            for (int i = 0; i < renderers.Count; i++)
            {
                Renderer renderer = renderers[i];
                // A second Replace keeps the first originals, so one Revert still restores them.
                if (_originals.ContainsKey(renderer))
                {
                    continue;
                }

                Material[] materials = renderer.sharedMaterials;
                _originals.Add(renderer, materials);
                var copies = new Material[materials.Length];
                for (int j = 0; j < materials.Length; j++)
                {
                    copies[j] = TransparentCopy(materials[j]);
                }
                renderer.sharedMaterials = copies;
            }
        }

        public void Revert(IReadOnlyList<Renderer> renderers)
        {
            for (int i = 0; i < renderers.Count; i++)
            {
                if (_originals.TryGetValue(renderers[i], out Material[] materials))
                {
                    renderers[i].sharedMaterials = materials;
                    _originals.Remove(renderers[i]);
                }
            }
        }

        // Copies are shared between renderers of the same material.
        private Material TransparentCopy(Material material)
        {
            if (material == null)
            {
                return null;
            }
            if (!_transparentCopies.TryGetValue(material, out Material copy))
            {
                copy = new Material(material) { renderQueue = TRANSPARENT_QUEUE };
                _transparentCopies.Add(material, copy);
            }
            return copy;
        }
    }
}
