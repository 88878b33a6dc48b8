/*
 * Pairs a brush texture with a tint for stamping onto the globe surface.
 */
using UnityEngine;

namespace Evdarel.VisualEffects.GlobeEffects
{
    [System.Serializable]
    public struct Brush
    {
        [SerializeField] private Texture2D _texture;
        [SerializeField] private Color _tint;

        public Texture2D Texture => _texture;
        public Color Tint => _tint;

        /// <summary>
        /// Fallback that BrushProvider returns for unknown names: Unity's built-in red texture with
        /// a white tint.
        /// </summary>
        public static readonly Brush Red = new Brush
        {
            _texture = Texture2D.redTexture,
            _tint = Color.white
        };
    }
}
