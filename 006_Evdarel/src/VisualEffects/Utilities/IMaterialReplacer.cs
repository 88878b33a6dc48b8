/*
 * Replaces materials on a read-only list of renderers, and reverts those renderers afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evdarel.VisualEffects.Utilities
{
    public interface IMaterialReplacer
    {
        void Replace(IReadOnlyList<Renderer> renderers);
        void Revert(IReadOnlyList<Renderer> renderers);
    }
}
