/*
 * Actions a hotkey can trigger, numbered implicitly from None at 0 to RotateRight at 17, so
 * inserting a member shifts every later value.
 */
namespace Evdarel.Hotkeys
{
    public enum HotkeyAction
    {
        None = 0,
        Pause,
        FastForward,
        FirstStrike,
        FirstSuperweapon,
        SecondSuperweapon,
        Scan,
        DiplomacyMenu,
        BuildCruise,
        BuildIRBM,
        BuildICBM,
        Deconstruct,
        Research,
        Expand,
        Attack,
        QuickDefend,
        RotateLeft,
        RotateRight
    }
}
