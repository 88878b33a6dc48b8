/*
 * Displays one research node in the research window. It tints the background, outer circle and
 * icon with palette colors chosen by stage (Unavailable, Available, Completed) and by selection.
 * Injection registers the button with the repository and resolves its colors, SetupButton assigns
 * the research and hides the root when the id is empty, and clicks are forwarded to the window for
 * selection. Completed is terminal for SetStage: later changes are ignored, and only ResetState
 * returns the button to Unavailable.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.ColorPalette;
using Evdarel.GameActions;
using Evdarel.Research.Data;
using Evdarel.UiImplementation.Widgets;
using Evdarel.Utilities.Logging;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.Research.View
{
    [RequireComponent(typeof(Button))]
    public class ResearchButton : MonoBehaviour
    {
        [SerializeField] private Button _button;
        [SerializeField] private RectTransform _root;
        [SerializeField] private int _id;
        [SerializeField] private Image _background;
        [SerializeField] private Image _outerCircle;
        [SerializeField] private Image _icon;
        [SerializeField] private SharedResearchView _sharedResearch;
        [SerializeField] private ResearchConnector _researchConnector;

        private Stage _currentStage;
        private bool _isSelected;
        private Color _staticColor;
        private Color _backgroundColor;
        private Color _activeColor;
        private Color _focusedColor;
        
        private ResearchWindow _window;
        private ResearchButtonData _buttonData;

        public int Id => _id;
        public string Research { get; private set; }
        public string ResearchName { get; private set; }
        public string ResearchDescription { get; private set; }
        public SharedResearchView SharedResearchView => _sharedResearch;
        public ResearchConnector ResearchConnector => _researchConnector;

        private void Awake()
        {
            _button.onClick.AddListener(OnClicked);
            // Hidden until SetupButton gives it a non-empty research id.
            _root.gameObject.SetActive(false);
            _currentStage = Stage.Unavailable;
        }

        private void OnEnable()
        {
            // Reapplies colors for the current stage and selection each time the button is shown.
            Refresh();
        }

        [Inject]
        public void Init(IResearchButtonRepository repository, ResearchWindow window, ColorPalettePreset palette, ResearchIconsMapping iconsMapping, ResearchButtonData buttonData)
        {
            repository.AssertNotNull().Add(this);
            _window = window.AssertNotNull();
            palette.AssertNotNull();
            _buttonData = buttonData.AssertNotNull();
            _staticColor = palette.GetColor(_buttonData.StaticColorId);
            _backgroundColor = palette.GetColor(_buttonData.BlackColorId);
            _activeColor = palette.GetColor(_buttonData.ActiveColorId);
            _focusedColor = palette.GetColor(_buttonData.FocusedColorId);
        }

        public void SetupButton(string researchId, bool isSuperweapon, string researchName, string description, Sprite icon)
        {
            Research = researchId;
            _root.gameObject.SetActive(!string.IsNullOrEmpty(researchId));
            _icon.sprite = icon;
            // Superweapon research gets the larger root size from the button data.
            _root.sizeDelta = isSuperweapon ? _buttonData.SuperweaponSize : _buttonData.NonSuperweaponSize;

            ResearchName = researchName;
            ResearchDescription = description;
        }

        public void SetStage(Stage newStage)
        {
            // Once Completed, stage changes are refused with a warning. ResetState is the only way
            // back.
            if (_currentStage == Stage.Completed)
            {
                BlindLog.Warning($"Attempted to set Research stage {newStage} when research is already completed");
                return;
            }
            
            _currentStage = newStage;
            Refresh();
        }

        public void ResetState()
        {
            _currentStage = Stage.Unavailable;
            Refresh();
            _sharedResearch.OnResearchStateChanged(GameActionState.Completed);
        }

        public void SetSelected(bool isSelected)
        {
            _isSelected = isSelected;
            Refresh();
        }

        private void OnClicked()
        {
            _window.SetResearchSelected(this);
        }
        
        private void Refresh()
        {
            // Unavailable uses a black background and a static icon, with the outer circle focused
            // only when selected. Available colors both the circle and the icon focused or active.
            // Completed inverts the scheme to a static background with a black icon. Any other
            // stage throws.
            switch (_currentStage)
            {
                case Stage.Unavailable:
                    SetColors(_backgroundColor, _isSelected ? _focusedColor : _staticColor, _staticColor);
                    break;
                case Stage.Available:
                    if (_isSelected)
                    {
                        SetColors(_backgroundColor, _focusedColor, _focusedColor);                        
                    }
                    else
                    {
                        SetColors(_backgroundColor, _activeColor, _activeColor);
                    }
                    break;
                case Stage.Completed:
                    SetColors(_staticColor, _isSelected ? _focusedColor : _staticColor, _backgroundColor);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void SetColors(Color background, Color outerCircle, Color icon)
        {
            _background.color = background;
            _outerCircle.color = outerCircle;
            _icon.color = icon;
        }
    }
}
