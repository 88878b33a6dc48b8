namespace Evdarel.Tutorial
{
    /// <summary>
    /// Starts a tutorial sequence, given the step id it begins with.
    /// </summary>
    public interface ITutorialTrigger
    {
        void TriggerTutorialSequence(TutorialStepId firstElement);
    }
}
