/*
 * Shows a negotiation between two superpowers: the widget starts hidden after injection, Show
 * activates it and sets both icons looked up by id, and Progress fills a bar.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Superpowers;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.UiImplementation.Widgets
{
    public class NegotiationsWidget : MonoBehaviour
    {
        [SerializeField] private Image _ownPowerIcon;
        [SerializeField] private Image _targetPowerIcon;
        [SerializeField] private Image _negotiationsProgress;
        [SerializeField] private Button _abortButton;

        private ISuperpowersReader _superpowersReader;

        [Inject]
        private void Init(ISuperpowersReader superpowersReader)
        {
            // Hiding here keeps the widget invisible until Show is first called.
            _superpowersReader = BlindAssertions.AssertNotNull(superpowersReader);
            Hide();
        }

        public void Show(int ownSuperpowerId, int theirSuperpowerId)
        {
            gameObject.SetActive(true);
            // Relies on Init having run, since the reader is only set there.
            _ownPowerIcon.sprite = _superpowersReader.GetById(ownSuperpowerId).Icon;
            _targetPowerIcon.sprite = _superpowersReader.GetById(theirSuperpowerId).Icon;
        }

        public void Hide() => gameObject.SetActive(false);

        public void Progress(float progress)
        {
            // Unity clamps fillAmount to 0..1, so 0.5 fills half the bar.
            _negotiationsProgress.fillAmount = progress;
        }
    }
}
