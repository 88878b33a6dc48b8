/*
 * Supplies the ring that RoundedUI cuts against, centred on this object's world position. Awake
 * caches the RectTransform and Zenject injects the Canvas, and both must be set before a radius is
 * read.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using UnityEngine;
using Zenject;

namespace Evdarel.UITools
{
    public sealed class RoundedUIInfo : MonoBehaviour
    {
        [SerializeField]
        [Range(0f,1f)]
        private float _outerRadius;

        [SerializeField]
        [Range(0f, 1f)]
        private float _innerRatio;

        private RectTransform _rectTransform;
		public Canvas Canvas { get; private set; }

		public Vector3 WorldCenter
		{
			get
			{
				return transform.position;
			}
		}

		public float OuterRadius
		{
			get
			{
				// For example, a 200x100 rect, _outerRadius 0.8 and canvas x scale 0.01 give
				// 0.8*100*0.5*0.01 = 0.4 world units.
				return _outerRadius * Mathf.Min(_rectTransform.rect.width, _rectTransform.rect.height) * 0.5f * Canvas.transform.lossyScale.x;
			}
		}

		public float InnerRadius
		{
			get
			{
				return OuterRadius * _innerRatio;
			}
        }

        [Inject]
        public void Init(Canvas canvas)
        {
            Canvas = canvas.AssertNotNull();
        }

        public void Awake()
        {
            _rectTransform = transform as RectTransform;
        }
    }
}
