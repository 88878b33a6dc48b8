/*
 * Draws one research level as a row of filler images, showing the first level+bonus fillers and
 * colouring base ones apart from bonus ones.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.ColorPalette;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.Superpowers.View
{
	public class InitialResearchLevelWidget : MonoBehaviour
	{
		[SerializeField] private Image[] _fillers;
		[SerializeField, ColorId] private string _normalColorId;
		[SerializeField, ColorId] private string _bonusColorId;

		private ColorPalettePreset _colorPalette;

		[Inject]
		private void Init(ColorPalettePreset colorPalette)
		{
			_colorPalette = colorPalette.AssertNotNull();
		}

		public void SetLevel(int level, int bonus)
		{
			// Example: level 2 and bonus 1 with five fillers shows indices 0–1 in the normal
			// colour and index 2 in the bonus colour, and hides 3–4.
			int totalLevel = level + bonus;
			for (int i = 0; i < _fillers.Length; i++)
			{
				bool isFilled = i < totalLevel;
				_fillers[i].gameObject.SetActive(isFilled);
				if (!isFilled)
				{
					continue;
				}

				string colorId = i < level
					? _normalColorId
					: _bonusColorId;
				_fillers[i].color = _colorPalette.GetColor(colorId);
			}
		}
	}
}
