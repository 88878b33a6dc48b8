/*
 * Opens the tutorial window with the full step list of the sequence that starts with the given
 * step.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.UiImplementation.Windows;
using Evdarel.UiSystem.BaseTypes;
using Zenject;

namespace Evdarel.Tutorial
{
    public class TutorialSequencer
    {
        private readonly TutorialSequenceRepository _sequenceRepository;
        private readonly IWindowVisibilityManager _uiVisibilityManager;

        [Inject]
        public TutorialSequencer(TutorialSequenceRepository sequenceRepository, IWindowVisibilityManager uiVisibilityManager)
        {
            _sequenceRepository = sequenceRepository.AssertNotNull();
            _uiVisibilityManager = uiVisibilityManager.AssertNotNull();
        }

        public void ShowSequence(TutorialStepId firstStep)
        {
            var sequence = _sequenceRepository.GetSequenceByFirstElement(firstStep);
            // Value is the sequence's whole step array, including the first step. It is null when
            // the repository found no matching sequence.
            _uiVisibilityManager.OpenWindow("Tutorial", new TutorialWindowProperties(sequence.Value));
        }
    }
}
