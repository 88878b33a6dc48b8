/*
 * Hotkey groups by game context; None is 0 and the rest count up implicitly.
 */
namespace Evdarel.Hotkeys
{
    public enum HotkeyGroup
    {
        None = 0,
        Game,
        Pause,
        Diplomacy,
        Research
    }
}
