/*
 * Scene name strings, each equal to its constant's identifier.
 */
namespace Evdarel.Game
{
    public static class Scenes
    {
        public const string SplashScene = "SplashScene";
        public const string Environment = "Environment";
        public const string MainMenu    = "MainMenu";
        public const string GameScene   = "GameScene";
        public const string Bootstrap   = "Bootstrap";
        public const string CrossPromo  = "CrossPromo";
    }
}
