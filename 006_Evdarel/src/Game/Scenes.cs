namespace Evdarel.Game
{
    /// <summary>
    /// Scene names; each must match a scene in the build settings.
    /// </summary>
    public static class Scenes
    {
        public const string SPLASH      = "SplashScene";
        public const string ENVIRONMENT = "Environment";
        public const string MAIN_MENU   = "MainMenu";
        public const string GAME        = "GameScene";
        public const string BOOTSTRAP   = "Bootstrap";
        public const string CROSS_PROMO = "CrossPromo";
    }
}
