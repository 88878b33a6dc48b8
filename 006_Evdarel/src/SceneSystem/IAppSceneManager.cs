/*
 * Async scene transitions between menu, game and cross-promo, plus menu initialization and game
 * restart.
 */
using System.Threading.Tasks;

namespace Evdarel.SceneSystem
{
    public interface IAppSceneManager
    {
        Task InitializeMenu();
        Task SwitchGameToMainMenu();
        Task SwitchGameToCrossPromo();
        Task SwitchMainMenuToGame();
        Task SwitchCrossPromoToMainMenu();
        Task RestartGame();
    }
}
