/*
 * Points the menu camera at the selected superpower. When the selection window finishes entering,
 * the currently selected superpower id is read from the session config. The reader turns the id
 * into a name, the position data turns the name into a scene position, and the camera controller
 * zooms and looks there at _cameraDistance. OnSuperpowerSelected is public, so the same path runs
 * for any id passed in directly.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Game.Session;
using Evdarel.Superpowers;
using Evdarel.Superpowers.View;
using Evdarel.UiSystem.BaseTypes;
using Ralvevik.MVRP.Storage;
using UnityEngine;
using Zenject;

namespace Evdarel.MelbeLor.MenuCamera
{
    public sealed class SuperpowerSelectionCamera : MonoBehaviour
    {
        [SerializeField] private SuperpowerPositionData _positionData;
        [SerializeField] private float _cameraDistance;


        private ICameraController _cameraController;
        private SuperpowerSelectionWindow _selectionWindow;
        private ISuperpowersReader _superpowersReader;
        private ISingletonStorage<IGameSessionConfig> _sessionConfig;

        [Inject]
        private void Init(SuperpowerSelectionWindow selectionWindow, ISuperpowersReader superpowersReader,
            ICameraController cameraController, ISingletonStorage<IGameSessionConfig> sessionConfig)
        {
            _selectionWindow = selectionWindow.AssertNotNull();
            _superpowersReader = superpowersReader.AssertNotNull();
            _cameraController =
                cameraController.AssertNotNull();
            _sessionConfig = sessionConfig.AssertNotNull();
        }


        private void Start() =>
            _selectionWindow.NotifyEnterTransitionFinished += OnEnterSuperpowerSelection;

        /// <summary>
        /// Example: id 2 goes to the reader's superpower 2, its Name is matched in _positionData,
        /// and the camera is animated toward that position.
        /// </summary>
        public void OnSuperpowerSelected(int id)
        {
            var superpower = _superpowersReader.GetById(id);
            var position = _positionData.GetSuperpowerPosition(superpower.Name);
            // The duration is fixed at 1 rather than coming from a serialized field.
            _cameraController.SetZoomAndLook(position, _cameraDistance, 1f);
        }

        /// <summary>
        /// Entering the window shows the superpower already stored in the session config.
        /// </summary>
        private void OnEnterSuperpowerSelection(IUiController controller) =>
            OnSuperpowerSelected(_sessionConfig.Value.SelectedSuperpower);

        private void OnDestroy() =>
            _selectionWindow.NotifyEnterTransitionFinished -= OnEnterSuperpowerSelection;
    }
}
