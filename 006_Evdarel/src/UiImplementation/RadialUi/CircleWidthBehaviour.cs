/*
 * Scales a LineRenderer's width by the radial menu view's local X scale on every tick of an
 * injected loop manager, not Unity's Update. OnEnable uses the manager, so injection through Init
 * must have run before the component is enabled.
 */
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Zenject;
using UnityEngine;
using Ralvevik.BlindUtilities.DebugUtilities;

namespace Evdarel.UiImplementation.RadialUi
{
    public sealed class CircleWidthBehaviour : MonoBehaviour, IUpdateable
    {
        private Transform _watchedTransform;
        private ILoopManager _updateManager;
        
        private LineRenderer _lineRenderer;

        public int UpdatePriority => 0;

        [Inject]
        private void Init(ILoopManager updateManager, RadialUiView radialMenu)
        {
            _updateManager = updateManager.AssertNotNull();
            // The LineRenderer is looked up on this same GameObject.
            _lineRenderer = GetComponent<LineRenderer>();
            _watchedTransform = radialMenu.AssertNotNull().transform;
        }
        
        private void OnEnable()
        {
            _updateManager.Subscribe(this);
        }
        
        private void OnDisable()
        {
            _updateManager.Unsubscribe(this);
        }

        public void OnUpdate(float deltaTime)
        {
            // A view scale of 0.5 draws the line at half its configured width.
            _lineRenderer.widthMultiplier = _watchedTransform.localScale.x;
        }

        private void OnDestroy()
        {
            _updateManager.Unsubscribe(this);
        }
    }
}
