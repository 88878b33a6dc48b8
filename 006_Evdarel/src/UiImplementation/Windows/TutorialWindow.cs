/*
 * Shows a tutorial as a paged sequence of steps while the game is paused. Setting the properties
 * pauses the game, stores the step sequence and shows step 0. NextSlide moves ahead one step, and
 * Back unpauses and closes. Each step's title, description and sprite come from the injected steps
 * repository.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Tutorial;
using Evdarel.UITools;
using Evdarel.UiSystem.Window;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Ralvevik.BlindTime.TimeControl;
using Zenject;

namespace Evdarel.UiImplementation.Windows
{
    public class TutorialWindow : WindowController<TutorialWindowProperties>
    {
        [SerializeField]
        private TMP_Text _titleText;
        [SerializeField]
        private TMP_Text _descriptionText;
        [SerializeField]
        private Image _image;
        [SerializeField]
        private GameObject _nextButton;
        [SerializeField]
        private TextReveal[] _textReveals;

        private int _currentStepId;
        private TutorialStepId[] _stepsSequence;
        private TutorialStepsRepository _stepsRepository;
        private IPause _pause;

        [Inject]
        private void Init(IPause pause, TutorialStepsRepository stepsRepository)
        {
            _pause = pause.AssertNotNull();
            _stepsRepository = stepsRepository;
        }
        
        /// <summary>
        /// The Pause here is paired with the Unpause in Back.
        /// </summary>
        protected override void OnPropertiesSet()
        {
            _pause.Pause();
            _stepsSequence = Properties.StepsSequence;
            _currentStepId = 0;
            DisplayCurrentStep();
        }

        private void DisplayCurrentStep()
        {
            var currentStep = _stepsRepository.GetStep(_stepsSequence[_currentStepId]);

            // Visible only while a later step exists; with 3 steps it shows at indices 0 and 1 and
            // hides at 2, which keeps NextSlide, which has no bound check, from passing the end.
            _nextButton.SetActive(_currentStepId < _stepsSequence.Length - 1);
            
            _titleText.text = currentStep.TitleText;
            _descriptionText.text = currentStep.DescriptionText;
            _image.sprite = currentStep.Sprite;

            for (var i = 0; i < _textReveals.Length; i++)
            {
                _textReveals[i].RevealText();
            }
        }

        [UsedImplicitly]
        public void NextSlide()
        {
            _currentStepId++;
            DisplayCurrentStep();
        }
        
        [UsedImplicitly]
        public void Back()
        {
            _pause.Unpause();
            Close();
        }
    }
    
    [System.Serializable]
    public class TutorialWindowProperties : WindowProperties
    {
        [SerializeField]
        private TutorialStepId[] _stepsSequence;

        public TutorialStepId[] StepsSequence => _stepsSequence;

        public TutorialWindowProperties(TutorialStepId[] sequence) : base(false, true)
        {
            // Stores the given array itself, so later changes to it show through StepsSequence.
            _stepsSequence = sequence;
            SuppressPrefabProperties = true;
        }
        
        public TutorialWindowProperties(TutorialSequenceHolder holder) : this(holder.Value)
        {
        }
    }
}
