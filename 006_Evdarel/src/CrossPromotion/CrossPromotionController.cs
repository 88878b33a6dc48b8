/*
 * Scene component that receives the cross-promotion window by injection and, in Start, hands it
 * the hyperspace particle system and globe transform so the window can run its animation; this
 * relies on injection having run before Start.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.UiImplementation.Windows;
using UnityEngine;
using Zenject;

namespace Evdarel.CrossPromotion
{
    public class CrossPromotionController : MonoBehaviour
    {
        [SerializeField] private ParticleSystem _hyperspaceParticles;
        [SerializeField] private Transform _globeTransform;

        private CrossPromotionWindow _crossPromotionWindow;
        
        [Inject]
        private void Init(CrossPromotionWindow window)
        {
            _crossPromotionWindow = window.AssertNotNull();
        }

        private void Start() => _crossPromotionWindow.StartAnimation(_hyperspaceParticles, _globeTransform);
    }
}
