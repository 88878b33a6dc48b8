namespace Evdarel.UiImplementation.Announcements
{
    /// <summary>
    /// An imminent impact announcement carries no data; every one looks the same.
    /// </summary>
    public readonly struct ImminentImpactAnnouncementData
    {
    }
}
