using UnityEngine;

namespace Evdarel.Diplomacy
{
    /// <summary>
    /// Colours of the diplomacy summary: a power in no treaty, and a dead power.
    /// </summary>
    [CreateAssetMenu(fileName = "TreatyColors", menuName = "FS/Data/TreatyColors")]
    public sealed class TreatyColors : ScriptableObject
    {
        [SerializeField] private Color _noTreatyColor = Color.white;
        [SerializeField] private Color _deadColor = Color.gray;

        public Color NoTreatyColor => _noTreatyColor;
        public Color DeadColor => _deadColor;
    }
}
