/*
 * Records passed tutorial steps in persistent data and starts a sequence only when its first step
 * is not recorded yet. As long as the stored progress is kept, each sequence is shown at most
 * once.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Data.PersistentData;
using JetBrains.Annotations;

namespace Evdarel.Tutorial
{
    [UsedImplicitly]
    public sealed class TutorialController : ITutorialTrigger, ITutorialProgress
    {
        private readonly IPersistentDataAccess<TutorialProgress> _progressAccess;
        private readonly TutorialSequencer _tutorialSequencer;

        public TutorialController(IPersistentDataAccess<TutorialProgress> progressAccess,
            TutorialSequencer tutorialSequencer)
        {
            _progressAccess = progressAccess.AssertNotNull();
            _tutorialSequencer = tutorialSequencer.AssertNotNull();
        }

        public void TriggerTutorialSequence(TutorialStepId firstElement)
        {
            if (_progressAccess.Read().PassedSteps.Contains(firstElement))
            {
                return;
            }

            // The step is marked as passed before the window opens, so a repeat trigger while the
            // sequence is still showing returns early.
            PassTutorialStep(firstElement);
            _tutorialSequencer.ShowSequence(firstElement);
        }

        public void PassTutorialStep(TutorialStepId tutorialStepId)
        {
            // Adds to the list read from storage and writes a new progress wrapping that same
            // list. Nothing here checks for duplicates, so passing a step twice stores it twice.
            var passedSteps = _progressAccess.Read().PassedSteps;
            passedSteps.Add(tutorialStepId);
            _progressAccess.Write(new TutorialProgress(passedSteps));
        }
    }

    [System.Serializable]
    public struct TutorialProgress : IPersistentData
    {
        /// <summary>
        /// Ids of the steps already passed. It is only queried with Contains, so order has no
        /// effect.
        /// </summary>
        public List<TutorialStepId> PassedSteps;

        public TutorialProgress(List<TutorialStepId> passedSteps)
        {
            PassedSteps = passedSteps;
        }
    }
}
