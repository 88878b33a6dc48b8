using System.Collections.Generic;
using UnityEngine;

namespace Evdarel.VisualUtilities
{
    /// <summary>
    /// The renderers under this object, including inactive ones, collected on first use.
    /// </summary>
    public sealed class RenderersCache : MonoBehaviour
    {
        private Renderer[] _renderers;

        public IReadOnlyList<Renderer> Renderers => _renderers ??= GetComponentsInChildren<Renderer>(true);
    }
}
