/*
 * Cheat entry point that resets the tutorial.
 */
namespace Evdarel.Data.PersistentData.Managers 
{
    public interface IResetTutorialCheat 
    {
        void ResetTutorial();
    }
}
