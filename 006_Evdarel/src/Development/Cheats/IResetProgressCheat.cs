/*
 * Cheat entry point that resets player progress.
 */
namespace Evdarel.Development.Cheats
{
    public interface IResetProgressCheat
    {
        void ResetProgress();
    }
}
