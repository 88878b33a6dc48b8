/*
 * Controller for the superpower choice window, acting as a passive view driven from outside.
 * Callers set commands for switching superpowers, watching ads, toggling hardcore mode and
 * changing the opponent count, then push state back through the update methods.
 * OnSelectedSuperpowerChanged redraws the chosen superpower's research levels, name, difficulty,
 * icon row and achievements, replays the text reveals, and enables continue only for playable
 * entries. The palette colours for the icon row are fetched once, at injection.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Evdarel.Achievements;
using Evdarel.ColorPalette;
using Evdarel.Localization;
using Evdarel.UiSystem.Window;
using Evdarel.UITools;
using Evdarel.UITools.UICommands;
using Evdarel.Globe;
using JetBrains.Annotations;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using I2.Loc;

namespace Evdarel.Superpowers.View
{
	public sealed class SuperpowerSelectionWindow : WindowController
	{
		[SerializeField] private TMP_Text _superpowerNameText;
		[SerializeField] private Image[] _superpowerIcons;
		[SerializeField] private InitialResearchLevelWidget[] _researchLevels;
		[SerializeField] private CommandButton _minusButton;
		[SerializeField] private CommandButton _plusButton;
		[SerializeField] private TMP_Text _opponentsCountDisplay;
		[SerializeField] private SuperpowerAchievementsWidget _achievementsWidget;
		[SerializeField] private TMP_Text _difficultyText;
		[SerializeField] private GameObject _mailSubmissionGameObject;
		[SerializeField] private Button _continueButton;
		[SerializeField] private CommandButton _adsButton;
		[SerializeField] private TMP_Text _hardcoreText;
		[SerializeField] private CommandToggle _hardcoreToggle;
		[SerializeField, ColorId] private string _lockedColorId;
		[SerializeField, ColorId] private string _unlockedColorId;
		[SerializeField, ColorId] private string _activeColorId;
		[SerializeField] private TextReveal[] _textReveals;

		/// <summary>
		/// Cached at injection so icon updates need no palette lookups.
		/// </summary>
		private Color _lockedColor;
		private Color _unlockedColor;
		private Color _activeColor;
		
		/// <summary>
		/// Write-only from outside; the UI-bound methods below read them and do nothing while they
		/// are unset.
		/// </summary>
		public ICommand NextSuperpowerCommand { private get; set; }
		public ICommand PreviousSuperpowerCommand { private get; set; }
		/// <summary>
		/// Setting these passes the command straight into the button or toggle, so no command is
		/// stored on this class.
		/// </summary>
		public ICommand WatchAdsCommand
		{
			set => _adsButton.Init(value);
		}

		public ICommand ToggleHardcoreModeCommand
		{
			set => _hardcoreToggle.Init(value);
		}
		
		[Inject, UsedImplicitly]
		private void Init(ColorPalettePreset palette)
		{
			palette.AssertNotNull();
			_lockedColor = palette.GetColor(_lockedColorId);
			_unlockedColor = palette.GetColor(_unlockedColorId);
			_activeColor = palette.GetColor(_activeColorId);
		}
		

		public void InitEnemyCountChanging(ICommand increaseCountCommand, ICommand decreaseCountCommand)
		{
			_plusButton.Init(increaseCountCommand);
			_minusButton.Init(decreaseCountCommand);
		}

		[UsedImplicitly]
		public void NextSuperpower() => NextSuperpowerCommand?.Execute();
		
		[UsedImplicitly]
		public void PreviousSuperpower() => PreviousSuperpowerCommand?.Execute();

		public void OnHardcoreModeChanged(bool isOn)
		{
			// Sets the toggle without raising its value-changed event, so echoing the mode back
			// does not trigger another change.
			_hardcoreToggle.Selectable.SetIsOnWithoutNotify(isOn);
			_hardcoreText.text = isOn ? ScriptLocalization.Tabellenblatt1._08_TM_On : ScriptLocalization.Tabellenblatt1._08_TM_Off;
		}

		public void UpdateCurrentEnemiesCount(int count)
		{
			_opponentsCountDisplay.text = count.ToString();
		}

		public void UpdateBonusResearch(int researchIndex, int baseResearchValue, int bonusResearchValue)
		{
			// researchIndex must be a valid index into the research widget array.
			_researchLevels[researchIndex].SetLevel(baseResearchValue, bonusResearchValue);
		}

		public void OnSelectedSuperpowerChanged(SuperpowerDisplayInfo selectedSuperpowerInfo, IReadOnlyList<SuperpowerDisplayInfo> allInfo)
		{
			// Stops at the shorter of the two lengths. Bonus is reset to 0 here, so bonuses appear
			// only after a later UpdateBonusResearch call.
			for (int i = 0; i < selectedSuperpowerInfo.ResearchLevels.Length && i < _researchLevels.Length; i++)
			{
				_researchLevels[i].SetLevel(selectedSuperpowerInfo.ResearchLevels[i], 0);
			}

			_superpowerNameText.text = selectedSuperpowerInfo.Name.Localized();
			_difficultyText.text = selectedSuperpowerInfo.Difficulty;
			UpdateSuperpowerIcons(selectedSuperpowerInfo.Id, allInfo);
			_achievementsWidget.UpdateAchievements(selectedSuperpowerInfo.Achievements);

			for (int i = 0; i < _textReveals.Length; i++)
			{
				_textReveals[i].RevealText();
			}

			bool isPlayable = selectedSuperpowerInfo.Playable;
			_mailSubmissionGameObject.SetActive(!isPlayable);
			_continueButton.interactable = isPlayable;
		}
		
		private void UpdateSuperpowerIcons(int selectedSuperpowerId, IReadOnlyList<SuperpowerDisplayInfo> info)
		{
			for (int i = 0; i < _superpowerIcons.Length; i++)
			{
				// Icons are matched to info entries by position, not by id; icons past the end of
				// the info list are hidden.
				if (i >= info.Count)
				{
					_superpowerIcons[i].gameObject.SetActive(false);
					continue;
				}
				
				SuperpowerDisplayInfo iconInfo = info[i];
				// The selected entry gets the active colour. Others get the unlocked colour when
				// IsUnlocked or RequiresMail is set, otherwise the locked colour; for example, a
				// locked entry with RequiresMail still shows as unlocked.
				if (iconInfo.Id == selectedSuperpowerId)
				{
					_superpowerIcons[i].color = _activeColor;
				}
				else
				{
					bool isUnlocked = iconInfo.IsUnlocked || iconInfo.RequiresMail;
					_superpowerIcons[i].color = isUnlocked ? _unlockedColor : _lockedColor;
				}
			}
		}
	}
}
