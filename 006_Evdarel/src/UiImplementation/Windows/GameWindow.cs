/*
 * In-game HUD window that exposes its widgets and receives commands and abilities through
 * write-only properties. Each property forwards the value to the matching button or toggle. The
 * window hides the fast-forward view on Start and opens a configured next window on Continue. It
 * passes the pause request to PauseGameCommand, which must be set before the pause button is used.
 */
using Ralvevik.MVRP.Command;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Ability;
using Evdarel.UiImplementation.Widgets;
using Evdarel.UiSystem;
using Evdarel.UiSystem.Window;
using Evdarel.UITools.UICommands;
using Evdarel.Superpowers.Abilities;
using Evdarel.Diplomacy;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.UiImplementation.Windows
{
    public class GameWindow : WindowController, ISuperpowerAbilitiesView, IDiplomacyTrigger
	{
		public ICommand FastForwardCommand { set => _fastForwardToggle.Init(value); }
		public ICommand PauseGameCommand { private get; set; }
		public IAbility FirstStrikeCommand { set => _firstStrikeButton.Init(value); }
		public IAbility Superweapon1Command { set => _superweapon1Button.Init(value); }
		public IAbility Superweapon2Command { set => _superweapon2Button.Init(value); }
		public IAbility ScanCommand { set => _tacticalHighlightButton.Init(value); }
		public DiplomacySummaryWidget SummaryWidget => _summaryWidget;
		public AnnouncementView RegularAnnouncement => _regularAnnouncement;
		public AnnouncementView MajorAnnouncement => _majorAnnouncement;
		public ICommand DiplomacyCommand
		{
			set
			{
				// Earlier listeners are removed first, so assigning the command again replaces the
				// old handler instead of adding a second one that would also fire.
				_diplomacyButton.onClick.RemoveAllListeners();
				_diplomacyButton.onClick.AddListener(value.Execute);
			}
		}

		[SerializeField] private string _nextWindowId;
		[SerializeField] private AnnouncementView _regularAnnouncement;
		[SerializeField] private AnnouncementView _majorAnnouncement;
		[SerializeField] private AbilityButton _firstStrikeButton;
		[SerializeField] private AbilityButton _superweapon1Button;
		[SerializeField] private AbilityButton _superweapon2Button;
		[SerializeField] private AbilityButton _tacticalHighlightButton;
		[SerializeField] private Button _diplomacyButton;
		[SerializeField] private CommandToggle _fastForwardToggle;
		[SerializeField] private GameObject _fastForwardPanel;
		[SerializeField] private DiplomacySummaryWidget _summaryWidget;

		private UiManager _uiManager;

		[Inject, UsedImplicitly]
		private void Init(UiManager uiManager)
		{
			_uiManager = uiManager.AssertNotNull(nameof(Init));
		}
		
		private void Start()
		{
			ShowFastForwardView(false);
		}

		[UsedImplicitly]
		public void Continue()
		{
			_uiManager.OpenWindow(_nextWindowId);
		}

		[UsedImplicitly]
		public void PauseGame()
		{
			PauseGameCommand.Execute();
		}

		public void ShowFastForwardView(bool show)
		{
			// SetIsOnWithoutNotify changes the toggle state without raising its onValueChanged
			// event, so code listening to the toggle is not notified when the view is set from
			// here.
			_fastForwardToggle.Selectable.SetIsOnWithoutNotify(show);
			_fastForwardPanel.SetActive(show);
		}
	}
}
