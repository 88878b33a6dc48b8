/*
 * A clock view turns a fraction pushed through the DoomsdayClockProxy into a hand rotation about z
 * and a minutes label. It subscribes to the proxy on injection and unsubscribes when destroyed.
 */
using TMPro;
using UnityEngine;
using Zenject;

namespace Evdarel.UiImplementation.Widgets
{
    public class DoomsdayClock : MonoBehaviour
    {
        [SerializeField]
        private Transform _handTransform = null;
        [SerializeField]
        private Vector2 _handEulerRange = Vector2.zero;
        [SerializeField]
        private TMP_Text _minutesText = null;
        [SerializeField]
        private Vector2Int _minutesRange = Vector2Int.zero;

        private DoomsdayClockProxy _clockProxy = null;
        
        [Inject]
        private void Init(DoomsdayClockProxy proxy)
        {
            _clockProxy = proxy;
            _clockProxy.NotifyUpdateClock += UpdateClock;
        }

        private void UpdateClock(float percentage)
        {
            _handTransform.localEulerAngles = Vector3.forward * Mathf.Lerp(_handEulerRange.x, _handEulerRange.y, percentage);
            // The label always reads "23:" plus the rounded minute. Example: range (45, 59) and
            // 0.5 gives 52, shown as "23:52".
            _minutesText.text = $"23:{Mathf.RoundToInt(Mathf.Lerp(_minutesRange.x, _minutesRange.y, percentage))}";
        }

        private void OnDestroy()
        {
            _clockProxy.NotifyUpdateClock -= UpdateClock;
        }
    }
}
