namespace Evdarel.Analytics.API
{
    /// <summary>
    /// Every tracked event. Members are stored by value in token assets, so append only.
    /// </summary>
    public enum AnalyticsEventID
    {
        GameStart,
        MatchEnd,
        Restart,
        GoToMainMenu,
        ResumeGame,
        Research,
        AdsStarted,
        AdsEnded,
        AdsError,
        NewsletterSubscribed,
        invoke_newsletter,
        PlayerWatchesAdsWonWithBonusWeapon,
        PlayerWatchesAdsWonWithBonusResearch,
        PlayerWatchesAdsWonWithMainMenuContinue
    }
}
