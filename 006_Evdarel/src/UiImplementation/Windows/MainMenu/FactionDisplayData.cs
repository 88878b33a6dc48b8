/*
 * Holds display data for the war and peace factions, each a localized name with a sprite, in a
 * ScriptableObject asset whose two entries are exposed as read-only properties.
 */
using I2.Loc;
using UnityEngine;

namespace Evdarel.UiImplementation.Windows.MainMenu
{
    [System.Serializable]
    public class FactionDisplay
    {
        [SerializeField]
        private LocalizedString _name;
        [SerializeField]
        private Sprite _sprite;
        
        public LocalizedString Name => _name;
        public Sprite Sprite => _sprite;
    }
    
    [CreateAssetMenu(menuName = "FS/UI/Faction Display Data")]
    public class FactionDisplayData : ScriptableObject
    {
        [SerializeField]
        private FactionDisplay _warDisplayData;
        [SerializeField]
        private FactionDisplay _peaceDisplayData;
        
        public FactionDisplay WarDisplayData => _warDisplayData;
        public FactionDisplay PeaceDisplayData => _peaceDisplayData;
    }
}
