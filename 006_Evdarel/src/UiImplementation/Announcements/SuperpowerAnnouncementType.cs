/*
 * Lists the kinds of superpower event that can be announced.
 */
namespace Evdarel.UiImplementation.Announcements
{
    public enum SuperpowerAnnouncementType
    {
        Destruction,
        Surrender,
        FirstStrike,
        Unlock,
        ArsenalReduction
    }
}
