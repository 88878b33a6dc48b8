/*
 * Shows a ring of action buttons around a nation's position. It spawns pooled buttons, animates
 * the rings' scale through the coroutine dispatcher and, while subscribed to the loop manager,
 * resizes itself with camera distance. Callers first store action names with
 * UpdateAvailableActions, then show or hide the ring with SetVisibility, or call Refresh to
 * compare the shown buttons against a new list. _usedButtons lists the buttons the view currently
 * owns. A button leaving it is despawned either at once or when its close animation reports it has
 * finished. Only one rings coroutine id is kept, and each new rings animation stops the previous
 * one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.BlindUtilities.Science;
using Evdarel.Audio.SFX;
using Evdarel.MelbeLor.InGameCamera;
using Evdarel.Nations;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.UiImplementation.RadialUi
{
    public sealed class RadialUiView : MonoBehaviour, IUpdateable
    {
        [SerializeField]
        private RadialUiPositioner _radialUiPositioner;

        [SerializeField]
        private Transform _ringsTransform;

        [SerializeField]
        private Vector2 _sizeRange;

        [SerializeField]
        private AudioClip _openSound;

        [SerializeField]
        private AudioClip _closeSound;

        private RadialUiButton.MemoryPool _buttonsMemoryPool;
        private ICoroutineDispatcher _coroutineDispatcher;
        private RadialButtonAnimationData _animationData;
        private ILoopManager _updateManager;
        private ISFXFactory _sfxFactory;
        private RadialUiButtonData[] _buttonData;
        private ISFX _currentSound;
        private Transform _cameraTransform;
        private Vector2 _cameraDistanceRange;
        private bool _isVisible;
        private bool _lockRings;
        /// <summary>
        /// Id of the last rings animation started. It is stopped before each new run so only one
        /// animation drives _ringsTransform.
        /// </summary>
        private long _coroutineId;

        private List<RadialUiButton> _usedButtons;
        private List<string> _oldActions;
        private List<RadialUiButtonData> _currentOptions;
        private List<string> _availableActions;
        public int UpdatePriority => 10;

        /// <summary>
        /// Called by Zenject. Every dependency is asserted non-null and the canvas renders through
        /// the main camera. The camera controller's min and max heights become the range OnUpdate
        /// scales against.
        /// </summary>
        [UsedImplicitly]
        [Inject]
        private void Init(
            RadialUiButton.MemoryPool buttonsMemoryPool,
            RadialButtonAnimationData animationData,
            ICoroutineDispatcher coroutineDispatcher,
            ISFXFactory sfxFactory,
            RadialUiButtonData[] buttonData,
            Camera mainCamera,
            GameCameraController gameCameraController,
            ILoopManager updateManager
        )
        {
            _sfxFactory = sfxFactory.AssertNotNull();
            _buttonsMemoryPool = buttonsMemoryPool.AssertNotNull();
            _animationData = animationData.AssertNotNull();
            _coroutineDispatcher = coroutineDispatcher.AssertNotNull();
            _buttonData = buttonData.AssertNotNull();
            _updateManager = updateManager.AssertNotNull();
            GetComponent<Canvas>().worldCamera = mainCamera.AssertNotNull();
            gameCameraController.AssertNotNull();
            _radialUiPositioner.Init();
            _cameraDistanceRange = new Vector2(gameCameraController.MinHeight, gameCameraController.MaxHeight);
            _cameraTransform = mainCamera.transform;
            _usedButtons = new List<RadialUiButton>();
            _currentOptions = new List<RadialUiButtonData>();
            _oldActions = new List<string>();
            _availableActions = new List<string>();
        }

        public void SetVisibility(bool isVisible, INation shownNation)
        {
            // A hide request while already hidden returns at once, so a second hide does nothing.
            if (!isVisible && !_isVisible)
            {
                return;
            }
            if (isVisible)
            {
                // Showing again while open, or while a rings animation is still running, first
                // tears down the old buttons instantly. Open then starts from an empty set.
                if (_isVisible || !_coroutineDispatcher.IsDone(_coroutineId))
                {
                    CloseNoAnimation();
                }
            }

            _isVisible = isVisible;
            
            if (_isVisible)
            {
                // A null nation opens the ring at the world origin.
                Open(shownNation?.Country.Position ?? Vector3.zero);
            }
            else
            {
                Close();
            }
        }

        public void OnUpdate(float deltaTime)
        {
            // Uses the camera's distance from the world origin, not its height, turned by Map01
            // into a proportion of the height range. Mathf.Lerp clamps that proportion to 0–1, so
            // with sizes 1 to 2 a proportion of 0.5 gives a scale of 1.5.
            var proportion = BlindMath.Map01(Vector3.Distance(_cameraTransform.position, Vector3.zero),
                _cameraDistanceRange.x, _cameraDistanceRange.y);
            var sizeFactor = Mathf.Lerp(_sizeRange.x, _sizeRange.y, proportion);
            // z stays 1, so only the x and y size changes.
            transform.localScale = new Vector3(sizeFactor, sizeFactor, 1);
        }

        /// <summary>
        /// Updates the shown buttons to match _availableActions without closing the view. Kept
        /// actions move to their new slot, dropped ones close and despawn after their animation,
        /// and new ones are spawned. Positions are computed from the new list, so positions[i]
        /// belongs to _availableActions[i].
        /// </summary>
        public void Refresh()
        {
            // Records the actions shown before this refresh so they can be compared with the new
            // list.
            _oldActions.Clear();
            for (var i = 0; i < _currentOptions.Count; i++)
            {
                _oldActions.Add(_currentOptions[i].Action);
            }
            
            _currentOptions.Clear();

            for (var i = 0; i < _availableActions.Count; i++)
            {
                var availableAction = _availableActions[i];
                // First throws if an action has no entry in _buttonData, so every available action
                // needs matching button data.
                _currentOptions.Add(_buttonData.First(a => a.Action == availableAction));
            }

            var positions = _radialUiPositioner.CalculateOptionsPosition(_currentOptions);

            for (var i = 0; i < _oldActions.Count; i++)
            {
                var action = _oldActions[i];
                if (_availableActions.Contains(action))
                {
                    RadialUiButton button = null;
                    for (var j = 0; j < _usedButtons.Count; j++)
                    {
                        if (_usedButtons[j].HeldAction == action)
                        {
                            button = _usedButtons[j];
                            break;
                        }
                    }
                    
                    var newIndex = _availableActions.IndexOf(action);
                    // A kept action with no live button is skipped, not respawned.
                    if (button != null)
                    {
                        button.Reposition(positions[newIndex]);  
                    }
                }
                else
                {
                    HideOptionButton(action);
                }
            }

            for (var i = 0; i < _availableActions.Count; i++)
            {
                var newAction = _availableActions[i];
                if (!_oldActions.Contains(newAction))
                {
                    // New buttons here get id 0, whereas ShowOptions passes each button's index.
                    SpawnButton(positions[i], _buttonData.First(a => a.Action == newAction), 0);
                }
            }
        }

        /// <summary>
        /// Only stores the names; nothing on screen changes until Open or Refresh reads them.
        /// </summary>
        public void UpdateAvailableActions(IEnumerable<string> availableActions)
        {
            _availableActions.Clear();
            _availableActions.AddRange(availableActions);
        }

        /// <summary>
        /// Makes the next Close leave the rings at their current scale. Open clears the flag again.
        /// </summary>
        public void BlockClosingRings()
        {
            _lockRings = true;
        }

        /// <summary>
        /// Stops any running rings animation and shrinks the rings from full scale, whatever
        /// _lockRings says.
        /// </summary>
        public void HideRings()
        {
            _coroutineDispatcher.Stop(_coroutineId);
            _coroutineId = _coroutineDispatcher.Run(RingsAnimation(Vector3.one, Vector3.zero));
        }

        private void Open(Vector3 position)
        {
            _lockRings = false;
            // Subscribing starts the distance-based resizing in OnUpdate; Close and
            // CloseNoAnimation unsubscribe.
            _updateManager.Subscribe(this);
            _radialUiPositioner.PositionUi(transform, position);
            _currentOptions.Clear();
            for (var i = 0; i < _availableActions.Count; i++)
            {
                var availableAction = _availableActions[i];
                _currentOptions.Add(_buttonData.First(a => a.Action == availableAction));
            }
            ShowOptions(_currentOptions);
            PlaySound(_openSound);
        }

        private void Close()
        {
            _updateManager.Unsubscribe(this);
            // Each button plays its close animation and despawns itself when it reports that the
            // animation finished. The list is cleared right away because the view no longer owns
            // them.
            for (var i = 0; i < _usedButtons.Count; i++)
            {
                _usedButtons[i].Close();
                _usedButtons[i].NotifyAnimationFinished += DespawnButton;
            }
            
            _usedButtons.Clear();
            _currentOptions.Clear();
            _coroutineDispatcher.Stop(_coroutineId);
            if (!_lockRings)
            {
                _coroutineId = _coroutineDispatcher.Run(RingsAnimation(Vector3.one, Vector3.zero));
            }

            PlaySound(_closeSound);
        }

        private void CloseNoAnimation()
        {
            _updateManager.Unsubscribe(this);
            for (var i = 0; i < _usedButtons.Count; i++)
            {
                _usedButtons[i].StopAnimations();
                // Buttons are stopped and returned to the pool at once, and reparented under this
                // view after despawning.
                DespawnButton(_usedButtons[i]);
                _usedButtons[i].transform.SetParent(transform, true);
            }
            
            _usedButtons.Clear();
            _currentOptions.Clear();
            _coroutineDispatcher.Stop(_coroutineId);
            // The rings jump straight to zero scale instead of animating.
            _ringsTransform.localScale = Vector3.zero;
        }

        private void PlaySound(AudioClip clip)
        {
            // Stops the previous open or close sound so the two do not overlap.
            _currentSound?.Stop();
            _currentSound = _sfxFactory.GetSFX(clip);
            _currentSound.Play();
        }

        private void DespawnButton(RadialUiButton button)
        {
            // Detaching first keeps a pooled button that is later reused from being despawned
            // again when its next animation finishes.
            button.NotifyAnimationFinished -= DespawnButton;
            _buttonsMemoryPool.Despawn(button);
        }

        private void ShowOptions(IReadOnlyList<RadialUiButtonData> options)
        {
            _usedButtons.Clear();
            var positions = _radialUiPositioner.CalculateOptionsPosition(options);

            for (var i = 0; i < options.Count; i++)
            {
                SpawnButton(positions[i], options[i], i);
            }
            
            // Stop all animations, if any.
            _coroutineDispatcher.Stop(_coroutineId);
            
            _coroutineId = _coroutineDispatcher.Run(RingsAnimation(Vector3.zero, Vector3.one)); // Open animation.
        }

        private void SpawnButton(Vector3 position, RadialUiButtonData data, int id)
        {
            var newButton = _buttonsMemoryPool.Spawn();
            newButton.transform.SetParent(transform, true);
            _usedButtons.Add(newButton);
            newButton.Open(position, data, id);
        }
        
        private void HideOptionButton(string action)
        {
            // First throws if no used button holds the action.
            RadialUiButton activeButton = _usedButtons.First(a => a.HeldAction == action);
            _usedButtons.Remove(activeButton);
            activeButton.Close();
            activeButton.NotifyAnimationFinished += DespawnButton;
        }
        
        private IEnumerator RingsAnimation(Vector3 from, Vector3 to)
        {
            var timeElapsed = 0f;
            // Both opening and closing use OpenTime and OpenCurve. For example, with OpenTime 0.5
            // and 0.25 seconds elapsed, the curve is evaluated at 0.5.
            while (timeElapsed < _animationData.OpenTime)
            {
                _ringsTransform.localScale = Vector3.Lerp(
                    from,
                    to,
                    _animationData.OpenCurve.Evaluate(timeElapsed / _animationData.OpenTime));
                yield return null;
                timeElapsed += Time.deltaTime;
            }

            // Sets the exact end scale, because the loop exits before evaluating the curve at the
            // very end.
            _ringsTransform.localScale = to;
        }

        private void OnDestroy()
        {
            // Unsubscribes so the loop manager stops calling OnUpdate on a destroyed view.
            _updateManager.Unsubscribe(this);
        }
    }
}
