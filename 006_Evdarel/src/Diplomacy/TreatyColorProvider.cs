using Ralvevik.BlindUtilities.DebugUtilities;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Diplomacy
{
    /// <summary>
    /// Hands the treaty colours of the UI settings to the widgets.
    /// </summary>
    [UsedImplicitly]
    public sealed class TreatyColorProvider
    {
        private readonly TreatyColors _colors;

        public TreatyColorProvider(TreatyColors colors)
        {
            _colors = colors.AssertNotNull();
        }

        public Color NoTreatyColor => _colors.NoTreatyColor;
        public Color DeadColor => _colors.DeadColor;
    }
}
