/*
 * Priority levels for UI groups, numbered by position from Low at 0 to Blocker at 3.
 */
namespace Evdarel.UiSystem.Group
{
    public enum GroupPriority
    {
        Low,
        Normal,
        Tutorial,
        Blocker
    }
}
