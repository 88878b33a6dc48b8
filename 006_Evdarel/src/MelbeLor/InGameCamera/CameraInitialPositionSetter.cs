/*
 * Positions the in-game camera once, when the scene starts, from the camera position stored in the
 * current session's game description, with no animation, and then resumes rotation input. Zenject
 * fills the three fields through Init, and Start reads them.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.GlobeInput;
using Evdarel.Session;
using Ralvevik.MVRP.Storage;
using UnityEngine;
using Zenject;

namespace Evdarel.MelbeLor.InGameCamera
{
    public sealed class CameraInitialPositionSetter : MonoBehaviour
    {
        private ICameraController _cameraController;
        private ISingletonStorage<ISession> _sessionStorage;
        private IObservableInput<Vector2> _rotationInput;

        [Inject]
        private void Init(ICameraController cameraController, ISingletonStorage<ISession> sessionStorage,
            IObservableInput<Vector2> rotationInput)
        {
            _cameraController = cameraController.AssertNotNull();
            _sessionStorage = sessionStorage.AssertNotNull();
            _rotationInput = rotationInput.AssertNotNull();
        }


        private void Start()
        {
            _cameraController.SetZoomAndLookNoAnimation(_sessionStorage.Value.GameSessionDescription.CameraPosition);
            // Input resumes only after the instant placement, so rotation starts from the stored
            // view.
            _rotationInput.Resume();
        }
    }
}
