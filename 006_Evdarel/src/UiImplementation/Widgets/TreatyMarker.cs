/*
 * A marker image shows a treaty as a rotated, partly filled, colored image that can be shrunk by
 * lane distance and hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Evdarel.UiImplementation.Widgets
{
    [RequireComponent(typeof(Image))]
    public class TreatyMarker : MonoBehaviour
    {
        [SerializeField] private Image _image = null;

        public float LaneDistance { get; private set; } = 0f;

        public void Enable(float angle, float fill, Color color)
        {
            _image.gameObject.SetActive(true);
            // Sets the world rotation about z, not a local one.
            _image.transform.eulerAngles = new Vector3(0,0,angle);
            _image.fillAmount = fill;
            _image.color = color;
        }
        
        public void SetSizeByLaneDistance(float laneDistance)
        {
            var rect = _image.rectTransform;
            var sizeDelta = rect.sizeDelta;
            // Subtracts from the current size, so calls add up. Example: 100×100 after two calls
            // with 5 becomes 90×90, while LaneDistance keeps only the last value, 5.
            sizeDelta.x -= laneDistance;
            sizeDelta.y -= laneDistance;
            rect.sizeDelta = sizeDelta;
            LaneDistance = laneDistance;
        }

        public void Disable()
        {
            _image.gameObject.SetActive(false);
        }
    }
}
