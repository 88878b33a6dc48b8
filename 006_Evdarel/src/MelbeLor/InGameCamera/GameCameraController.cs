/*
 * Drives the in-game orbit camera around the globe. Rotation and zoom inputs only set velocities.
 * On each loop update those velocities are applied to the rig and camera and then decayed by a
 * drag factor. Zoom moves in log-distance space between the globe radius plus the minimum height
 * and the globe radius plus the maximum height. Hotkeys snap the view 90 degrees. Control is
 * switched on and off by subscribing to the update loop or unsubscribing from it. Init must run
 * before Awake, because the zoom bounds need the globe radius.
 */
using System;
using Ralvevik.BlindTime.Update.Listeners;
using UnityEngine;
using Evdarel.MelbeLor.MenuCamera;
using Evdarel.Data.PersistentData;
using UniRx;
using Zenject;
using Ralvevik.BlindUtilities.Science;
using JetBrains.Annotations;
using Ralvevik.BlindTime.Update.Managers;
using Evdarel.Game;
using Evdarel.GlobeInput;
using Evdarel.Globe;
using Evdarel.Hotkeys;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.MelbeLor.InGameCamera
{
    public sealed class GameCameraController : CameraBehaviour, IUpdateable
    {
        [SerializeField, Range (0.0f, 90.0f)]
        private float _maxPitchAngle;

        [SerializeField, Range(0.0f, 100.0f)]
        private float _minHeight;

        [SerializeField, Range(0.0f, 100.0f)]
        private float _maxHeight;

        [SerializeField] 
        private float _quickRotateTime;
        
        private Vector3 _currentRotationVelocity;
        private float _currentZoomVelocity;
        private CameraSettings _cameraSettings;
        /// <summary>
        /// Natural logs of the closest and farthest camera distances from the globe centre. Awake
        /// computes them.
        /// </summary>
        private float _logMinZoom;
        private float _logMaxZoom;
        private float _globeRadius;
        private ILoopManager _loopManager;
        private IObservableInput<Vector2> _rotationInput;
        private IObservableInput<float> _zoomInput;
        private IOptionsContainer _optionsContainer;
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();
        
        public int UpdatePriority => 0;
        
        public float MinHeight => _globeRadius + _minHeight;
        public float MaxHeight => _globeRadius + _maxHeight;

        [Inject, UsedImplicitly]
        private void Init(IObservableInput<Vector2> rotationInput, IObservableInput<float> zoomInput,
            CameraSettings cameraSettings, ILoopManager loopManager, IGlobeInfo globeInfo,IOptionsContainer optionsContainer,HotkeyMonitor hotkeyMonitor)
        {
            _loopManager = AssertNotNull(loopManager);
            // The controller starts subscribed, so it updates as soon as injection is done.
            _loopManager.Subscribe(this);
            _globeRadius = AssertNotNull(globeInfo).Radius;
            _cameraSettings = AssertNotNull(cameraSettings);
            _zoomInput = AssertNotNull(zoomInput);
            _rotationInput = AssertNotNull(rotationInput);

            _rotationInput.Observable.Subscribe(HandleRotation).AddTo(_subscriptions);
            _zoomInput.Observable.Subscribe(HandleZoom).AddTo(_subscriptions);

            _optionsContainer = AssertNotNull(optionsContainer);

            hotkeyMonitor.RegisterCommand(HotkeyAction.RotateLeft,HotkeyGroup.Game,
                new ConfigurableCommand(() => {
                    QuickRotate(1);
                }));

            hotkeyMonitor.RegisterCommand(HotkeyAction.RotateRight,HotkeyGroup.Game,
                new ConfigurableCommand(() => {
                    QuickRotate(-1);
                }));
        }
        
        /// <summary>
        /// Turns the rig's backward direction by 90 degrees about world Y. A direction of 1 turns
        /// it one way and -1 the other. LookAt then animates to it over _quickRotateTime.
        /// </summary>
        private void QuickRotate(float direction) {
            var rotation = -CameraData.RigTransform.forward;
            rotation = Quaternion.Euler(0,direction * 90.0f,0) * rotation;
            LookAt(rotation, _quickRotateTime);
        }

        public void OnUpdate(float deltaTime)
        {
            RotateCamera();

            ZoomCamera();
        }

        private void HandleRotation(Vector2 delta)
        {
            // Each input event replaces the velocity rather than adding to it. Vertical input
            // becomes pitch (x) and horizontal input becomes yaw (y).
            _currentRotationVelocity = _cameraSettings.RotationSensitivity * new Vector3(-delta.y, delta.x, 0);
        }

        private void HandleZoom(float zoomDelta)
        {
            // The options zoom level scales the zoom speed.
            _currentZoomVelocity = _cameraSettings.ZoomSensitivity * zoomDelta * _optionsContainer.ZoomLevel;
        }

        private void RotateCamera()
        {
            // Once drag has brought both axes near zero, the rig is left untouched.
            if (BlindMath.ApproximatelyZero(_currentRotationVelocity.x) && BlindMath.ApproximatelyZero(_currentRotationVelocity.y)) 
                return;
            
            var newRotation = CameraData.RigTransform.localEulerAngles + _currentRotationVelocity;
            
            // Euler angles read back in 0 to 360, so a sum above 360 is wrapped once.
            if(newRotation.x > 360.0f) newRotation.x -= 360.0f;
            
            // Pitch is clamped on both sides. With _maxPitchAngle 60, x = 75 becomes 60 and x =
            // 250 becomes 300 (that is, -60). The 180 split separates downward pitch from upward.
            if (newRotation.x > _maxPitchAngle && newRotation.x < 180.0f) 
                newRotation.x = _maxPitchAngle;
            else if(newRotation.x < 360 - _maxPitchAngle && newRotation.x > 180.0f)
                newRotation.x = 360 - _maxPitchAngle;
            
            CameraData.RigTransform.localEulerAngles = newRotation;
            // Drag is applied per update, not scaled by deltaTime. A drag of 0.1 keeps 90% of the
            // velocity each frame.
            _currentRotationVelocity *= 1 - _cameraSettings.RotationDrag;
        }

        private void ZoomCamera()
        {
            if (BlindMath.ApproximatelyZero(_currentZoomVelocity)) return;

            var newPosition = CameraData.CameraTransform.localPosition;

            // The current distance is mapped to 0..1 in log space, and a positive velocity moves
            // toward the near end. For example, with distances from 60 to 100 and z = -80, lerp is
            // about 0.564. A velocity of 0.1 gives 0.464, which is z of about -76.
            var lerp = Mathf.InverseLerp(_logMinZoom, _logMaxZoom, Mathf.Log(Mathf.Abs(newPosition.z)));
            lerp = Mathf.Clamp01(lerp - _currentZoomVelocity);
            newPosition.z = -Mathf.Exp(Mathf.Lerp(_logMinZoom, _logMaxZoom, lerp));
            
            CameraData.CameraTransform.localPosition = newPosition;
            _currentZoomVelocity *= 1 - _cameraSettings.ZoomDrag;
        }

        public void SetControlEnabled(bool canControl)
        {
            if (canControl)
                _loopManager.Subscribe(this);
            else
                _loopManager.Unsubscribe(this);
        }

        /// <summary>
        /// This uses _globeRadius, which only Init sets. If Awake ran first, the radius would count
        /// as 0.
        /// </summary>
        private void Awake()
        {
            _logMinZoom = Mathf.Log(_minHeight + _globeRadius);
            _logMaxZoom = Mathf.Log(_maxHeight + _globeRadius);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Tear-down disposes the input subscriptions and leaves the update loop. It then calls
            // Resume on both inputs.
            _subscriptions.Dispose();
            _loopManager.Unsubscribe(this);

            _zoomInput.Resume();
            _rotationInput.Resume();
        }
    }
}
