/*
 * Session state kinds; Idle is first, so it is the default, and most other values name a pending
 * action.
 */
namespace Evdarel.Game.State
{
    public enum GameSessionStateType
    {
        Idle,
        UIOpen,
        AttackPending,
        ExpandPending,
        DeconstructPending,
        ResearchPending,
        FirstStrikePending,
        Diplomacy,
        AttackSuperweaponPending,
        SuperweaponPending
    }
}
