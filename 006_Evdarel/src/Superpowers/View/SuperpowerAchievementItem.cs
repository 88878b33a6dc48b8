/*
 * Pooled list row for one achievement. UpdateAchievement sets the title text and uses the
 * achievement's unlocked flag to switch the text colour, checkbox colour, checkbox sprite and
 * checkmark between their enabled and disabled looks. Colours come from the injected palette,
 * looked up by ids set in the inspector.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Achievements;
using Evdarel.ColorPalette;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.Superpowers.View
{
	public sealed class SuperpowerAchievementItem : MonoBehaviour
	{
		[SerializeField] private TMP_Text _text;
		[SerializeField] private Image _checkbox;
		[SerializeField] private Sprite _enabledCheckboxSprite;
		[SerializeField] private Sprite _disabledCheckboxSprite;
		[SerializeField] private GameObject _checkmark;
		[SerializeField, ColorId] private string _disabledTextColor;
		[SerializeField, ColorId] private string _enabledTextColor;
		[SerializeField, ColorId] private string _disabledCheckboxColor;
		[SerializeField, ColorId] private string _enabledCheckboxColor;
		
		private ColorPalettePreset _colorPalette;
		
		/// <summary>
		/// Called by Zenject injection; UpdateAchievement needs the palette, so injection must run
		/// first.
		/// </summary>
		[Inject]
		private void Init(ColorPalettePreset colorPalette)
		{
			_colorPalette = colorPalette.AssertNotNull();
		}
		
		public void UpdateAchievement(AchievementInfo achievementInfo)
		{
			string textColorId = achievementInfo.IsUnlocked ? _enabledTextColor : _disabledTextColor;
			_text.color = _colorPalette.GetColor(textColorId);
			_text.text = achievementInfo.TitleLoc;

			string checkboxColorId = achievementInfo.IsUnlocked ? _enabledCheckboxColor : _disabledCheckboxColor;
			_checkbox.color = _colorPalette.GetColor(checkboxColorId);
			_checkbox.sprite = achievementInfo.IsUnlocked ? _enabledCheckboxSprite : _disabledCheckboxSprite;

			_checkmark.SetActive(achievementInfo.IsUnlocked);
		}

		/// <summary>
		/// Memory pool type that the achievements widget spawns rows from and despawns them back
		/// to.
		/// </summary>
		public class Pool : MonoMemoryPool<SuperpowerAchievementItem> { }
	}
}
