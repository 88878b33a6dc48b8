/*
 * Holds the string ids that name the game's windows. A UI id serves to register that UI and to
 * open it, so each value must be unique.
 */
namespace Evdarel.UiImplementation.Windows
{
    public static class WindowIDs
    {
        public const string CREDITS = "Credits";
        public const string DIPLOMACY = "Diplomacy";
        public const string ENDING = "Ending";
        public const string TRUE_ENDING = "TrueEnding";
        public const string GAME = "Game";
        public const string INTRO = "Intro";
        public const string MAIN_MENU = "MainMenu";
        public const string TUTORIAL = "Tutorial";
        public const string PAUSE = "Pause";
        public const string RESEARCH = "Research";
        public const string KEY_REBIND = "KeyRebind";
        public const string NEWSLETTER = "Newsletter";
        /// <summary>
        /// Every other value is the PascalCase form of its constant name, but this one adds a
        /// Window suffix.
        /// </summary>
        public const string SUPERPOWER_SELECTION = "SuperpowerSelectionWindow";
        public const string CROSS_PROMOTION = "CrossPromotion";
    }
}
