/*
 * Asset editable by designers that holds the sizes and palette color ids ResearchButton uses.
 * Superweapon research gets a larger root size (150×150 by default) than other research (100×100).
 * The ids for the static, black, active and focused colors are resolved through the palette.
 */
using Evdarel.ColorPalette;
using UnityEngine;

namespace Evdarel.Research.View
{
    [CreateAssetMenu(menuName = "FS/UI/Research Button Data")]
    public class ResearchButtonData : ScriptableObject
    {
        [SerializeField]
        private Vector2 _superweaponSize = new Vector2(150, 150);
        [SerializeField]
        private Vector2 _nonSuperweaponSize = new Vector2(100, 100);
        [SerializeField][ColorId] private string _staticColorId;
        [SerializeField][ColorId] private string _blackColorId;
        [SerializeField][ColorId] private string _activeColorId;
        [SerializeField][ColorId] private string _focusedColorId;

        public Vector2 SuperweaponSize => _superweaponSize;

        public Vector2 NonSuperweaponSize => _nonSuperweaponSize;

        public string StaticColorId => _staticColorId;

        public string BlackColorId => _blackColorId;

        public string ActiveColorId => _activeColorId;

        public string FocusedColorId => _focusedColorId;
    }
}
