/*
 * Records that a tutorial step, given by its step id, has been passed.
 */
namespace Evdarel.Tutorial
{
    public interface ITutorialProgress
    {
        void PassTutorialStep(TutorialStepId tutorialStepId);
    }
}
