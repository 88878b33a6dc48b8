namespace Evdarel.Analytics.API
{
    /// <summary>
    /// What the rest of the game (ads, menus) needs to report an event.
    /// </summary>
    public interface IAnalyticsApi
    {
        void TriggerEvent(AnalyticsEventID eventID);
    }
}
