/*
 * Window that keeps research buttons by id, tracks one focused button and shows its name and
 * description. Its start button is enabled only when the start command accepts the focused
 * research. Buttons are registered through Add and focus changes go through SetResearchSelected.
 * Each focus change or window entry calls Refresh to update the texts, the start button and the
 * ads command state. Starting, cancelling and watching ads are delegated to commands assigned from
 * outside.
 */
using System.Collections.Generic;
using System.Linq;
using Ralvevik.MVRP.Command;
using Evdarel.Localization;
using Evdarel.UiSystem.BaseTypes;
using Evdarel.UiSystem.Window;
using Evdarel.UITools;
using Evdarel.UITools.UICommands;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.Research.View
{
    public class ResearchWindow : WindowController, IResearchButtonRepository
    {
        [SerializeField] private TextReveal _researchName;
        [SerializeField] private TextReveal _researchDescription;
        [SerializeField] private Button _researchButton;
        [SerializeField] private CommandButton _adsButton;

        private Dictionary<int, ResearchButton> _buttons;
        private ResearchButton _focusedButton;
        
        private Ralvevik.MVRP.Command.Command _watchAdsCommand;

        /// <summary>
        /// Created on first use, so any member can rely on it regardless of call order.
        /// </summary>
        private IDictionary<int, ResearchButton> Buttons => _buttons ??= new Dictionary<int, ResearchButton>();

        public ICommand<string> StartResearchCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        public Ralvevik.MVRP.Command.Command WatchAdsCommand
        {
            get => _watchAdsCommand;
            set
            {
                _watchAdsCommand = value;
                // The setter also binds the command to the ads button, so _adsButton must be
                // assigned before this runs.
                _adsButton.Init(value);
            }
        }

        public string FocusedResearch => _focusedButton != null ? _focusedButton.Research : null;

        protected override void AwakeImpl()
        {
            base.AwakeImpl();
            // Each finished enter transition clears the focus, so the window opens with nothing
            // selected.
            NotifyEnterTransitionFinished += OnEnter;
        }

        private void OnEnter(IUiController controller)
        {
            if (_focusedButton != null)
            {
                _focusedButton.SetSelected(false);
                _focusedButton = null;
            }
            Refresh();
        }

        public void Add(ResearchButton button)
        {
            // A later button with the same Id replaces the earlier one.
            Buttons[button.Id] = button;
        }

        public ResearchButton Find(int id)
        {
            return Buttons.TryGetValue(id, out var result) ? result : null;
        }

        public ResearchButton Find(string researchId)
        {
            // A linear scan that returns the first button with a matching research id, or null.
            return Buttons.Values.FirstOrDefault(b => b.Research == researchId);
        }

        /// <summary>
        /// Passing null only clears the current focus and refreshes.
        /// </summary>
        public void SetResearchSelected(ResearchButton button)
        {
            if (_focusedButton != null)
            {
                _focusedButton.SetSelected(false);
            }

            _focusedButton = button;
            if (_focusedButton != null)
            {
                _focusedButton.SetSelected(true);
            }
            Refresh();
        }

        [UsedImplicitly]
        public void StartResearch()
        {
            // Called from the start button, which Refresh enables only while a button is focused.
            StartResearchCommand?.Execute(_focusedButton.Research);
        }
        
        [UsedImplicitly]
        public void CancelResearch()
        {
            CancelCommand?.Execute();
        }

        public void ResetState()
        {
            foreach (var button in Buttons.Values)
            {
                button.ResetState();
            }
        }

        public void Refresh()
        {
            WatchAdsCommand?.NotifyCanExecuteChanged();
            // With no focus, the start button is disabled and the name text is cleared.
            if (_focusedButton == null)
            {
                _researchButton.interactable = false;
                _researchName.RevealText(string.Empty);
                return;
            }

            // Enabled only when the focused button has a research id and a start command exists
            // that accepts it. With a null command the comparison sees null, which is not true.
            _researchButton.interactable = !string.IsNullOrEmpty(_focusedButton.Research) && StartResearchCommand?.CanExecute(_focusedButton.Research) == true;
            _researchName.RevealText(_focusedButton.ResearchName.Localized());
            _researchDescription.RevealText(_focusedButton.ResearchDescription.Localized());
        }
    }
}
