/*
 * A view shows a shared research's speed as a whole number and its progress on a fill bar, and
 * hides itself through its CanvasGroup when the research is cancelled or completed.
 */
using System.Globalization;
using Evdarel.GameActions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Evdarel.UiImplementation.Widgets
{
    public class SharedResearchView : MonoBehaviour
    {
        [SerializeField] private TMP_Text _numberText     = null;
        [SerializeField] private Image    _researchFillBar = null;
        [SerializeField] private Vector2  _fillRange       = Vector2.zero;

        [SerializeField] private CanvasGroup _canvasGroup = null;

        public void OnResearchSpeedChanged(float speed)
        {
            // Rounded to the nearest integer and formatted with the current culture.
            _numberText.text = Mathf.RoundToInt(speed).ToString(CultureInfo.CurrentCulture);
        }

        public void OnProgress(float progress)
        {
            // Maps progress 0–1 into the fill range. Example: range (0.2, 0.8) and progress 0.25
            // gives 0.35.
            _researchFillBar.fillAmount = Mathf.Lerp(_fillRange.x, _fillRange.y, progress);
        }

        public void OnResearchStateChanged(GameActionState state)
        {
            // Only alpha changes; the CanvasGroup's interactable and raycast settings are left as
            // they are.
            if (state == GameActionState.Cancelled || state == GameActionState.Completed)
                _canvasGroup.alpha = 0;
            else
                _canvasGroup.alpha = 1;
        }
    }
}
