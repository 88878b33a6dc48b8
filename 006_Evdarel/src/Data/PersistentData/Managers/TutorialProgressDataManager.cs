/*
 * Holds the list of passed tutorial steps under the TutorialProgress container. Copies duplicate
 * the list and clearing empties it in place, and the reset-tutorial cheat goes through the shared
 * removal path.
 */
using System.Collections.Generic;
using Evdarel.Tutorial;
using JetBrains.Annotations;

namespace Evdarel.Data.PersistentData.Managers
{
    [UsedImplicitly]
    public sealed class TutorialProgressDataManager : PersistentDataManager<TutorialProgress>,
        IResetTutorialCheat
    {
        public override string ContainerId => "TutorialProgress";

        public override IPersistentData CopyData() => new TutorialProgress(new List<TutorialStepId>(ConcreteData.PassedSteps));

        protected override void ClearData() => ConcreteData.PassedSteps.Clear();

        protected override TutorialProgress CreateEmpty() => new TutorialProgress(new List<TutorialStepId>());

        public void ResetTutorial() => RequestDataRemoval();
    }
}
