/*
 * Drives one button of a radial menu: Zenject injects its services, Open fills it from a
 * RadialUiButtonData, plays a staggered fly-out animation and binds the button's action to a
 * hotkey, and Close flies it back to the centre, unbinds the hotkey and raises
 * NotifyAnimationFinished. Every animation runs on the shared coroutine dispatcher and is tracked
 * by id, so StopAnimations can cancel the current move and any queued ones. Clicks arrive from the
 * UI event or from the hotkey through ClickCommand, and both end in OnClick, which forwards the
 * action to UIInput.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Evdarel.GlobeInput;
using Evdarel.Hotkeys;
using Evdarel.UITools;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.UiImplementation.RadialUi
{
    public sealed class RadialUiButton : MonoBehaviour
    {
        [SerializeField] private TMP_Text     _text;
        [SerializeField] private Image        _iconImage;
        [SerializeField] private Image        _circleImage;
        /// <summary>
        /// Open resets the scale to this value every time, and OnValidate warns when the prefab's
        /// own scale disagrees with it.
        /// </summary>
        [SerializeField] private float        _buttonScale;
        [SerializeField] private TextOnACircle _textBender;

        private RadialButtonAnimationData _animationData;
        
        public string HeldAction => _data.Action;

        private ICoroutineDispatcher _coroutineDispatcher;

        private HotkeyMonitor _hotkeyMonitor;
        private UIInput _input;
        
        private long _currentAnimationId;
        /// <summary>
        /// Ids of moves that a later Reposition waits on; they are kept so StopAnimations can
        /// cancel the whole chain and not just the newest routine.
        /// </summary>
        private readonly List<long> _chainedAnimationIds = new List<long>();

        private RadialUiButtonData _data;
        private Transform _transform;
        private ICommand _clickCommand;
        public event Action<RadialUiButton> NotifyAnimationFinished;
        public event Action NotifyButtonClicked;

        [Inject, UsedImplicitly]
        private void Init(ICoroutineDispatcher coroutineDispatcher, RadialButtonAnimationData animationData, HotkeyMonitor hotkeyMonitor, UIInput input)
        {
            _coroutineDispatcher = coroutineDispatcher.AssertNotNull();
            _animationData = animationData.AssertNotNull();
            _hotkeyMonitor = hotkeyMonitor.AssertNotNull();
            _input = input.AssertNotNull();

            // The hotkey command is created once here and registered again on each Open, so a
            // hotkey press reaches OnClick through this one object.
            _clickCommand = new ClickCommand(this);
        }

        private void Awake()
        {
            _transform = transform;
        }

        public void Open(Vector3 desiredPos, RadialUiButtonData data, int delay) 
        {
            _transform.localRotation = Quaternion.identity;
            _transform.localScale = Vector3.one * _buttonScale;

            _data = data;
            _text.text = data.ActionName;
            _iconImage.sprite = data.IconSprite;
            _circleImage.sprite = data.CircleSprite;

            StopAnimations();
            _currentAnimationId = _coroutineDispatcher.Run(OpenAnimation(desiredPos, delay));

            // Registration uses the data just stored, and Close unregisters through the same
            // _data, so Close relies on a preceding Open.
            _hotkeyMonitor.RegisterCommand(data.Action.ToHotkeyAction(), HotkeyGroup.Game, _clickCommand);
        }

        public void Close()
        {
            // Dropping all subscribers first means no click is reported once closing has begun.
            NotifyButtonClicked = null;
            StopAnimations();
            _currentAnimationId = _coroutineDispatcher.Run(CloseAnimation());

            _hotkeyMonitor.UnregisterCommand( _data.Action.ToHotkeyAction(), HotkeyGroup.Game);
        }

        public void Reposition(Vector3 desiredPos)
        {
            var previousId = _currentAnimationId;
            // Finished ids are pruned before the previous one is added, so the list does not grow
            // across many repositions.
            _chainedAnimationIds.RemoveAll(_coroutineDispatcher.IsDone);
            _chainedAnimationIds.Add(previousId);
            // The new move waits for the previous routine to finish, then starts from wherever
            // that one left the button.
            _currentAnimationId = _coroutineDispatcher
                .Run(MoveRoutine(transform.localPosition, desiredPos, _animationData.RepositionTime, previousId));
        }

        public void StopAnimations()
        {
            _coroutineDispatcher.Stop(_currentAnimationId);
            foreach (var id in _chainedAnimationIds) _coroutineDispatcher.Stop(id);
            _chainedAnimationIds.Clear();
        }

        private IEnumerator OpenAnimation(Vector3 desiredPos, int delay)
        {
            gameObject.SetActive(false);
            // The delay is a step count: with delay 3 and an OpenDelay of 0.05, the button stays
            // hidden for 0.15 s, which staggers the buttons.
            yield return new WaitForSeconds(delay * _animationData.OpenDelay);

            gameObject.SetActive(true);
            yield return null;

            
            _textBender.BendAndRotateText(-desiredPos);
            yield return MoveRoutine(Vector3.zero, desiredPos, _animationData.OpenTime);
        }

        private IEnumerator CloseAnimation()
        {
            yield return MoveRoutine(transform.localPosition, Vector3.zero, _animationData.CloseTime);
            var parent = transform.parent;
            transform.SetParent(parent);
            NotifyAnimationFinished?.Invoke(this);
        }

        private IEnumerator MoveRoutine(Vector3 from, Vector3 to, float time, long waitForRoutine = 0)
        {
            // The start point is re-read each frame while waiting, so the move begins from where
            // the earlier routine stopped; if the transform is gone, the routine ends.
            while (waitForRoutine != 0 && !_coroutineDispatcher.IsDone(waitForRoutine))
            {
                yield return null;
                if (transform == null) yield break;
                from = transform.localPosition;
            } 

            gameObject.SetActive(true);
            for (var timeElapsed = 0f;
                timeElapsed < time;
                timeElapsed += Time.deltaTime)
            {
                // The curve takes the elapsed fraction: with time 0.5 and 0.25 s elapsed, it
                // evaluates at 0.5. If time is 0, the loop is skipped.
                transform.localPosition = Vector3.Lerp(from, to, _animationData.OpenCurve.Evaluate(timeElapsed/time));
                yield return null;
            }

            // Snaps to the exact target, because the last frame of the loop usually stops short of
            // a fraction of 1.
            transform.localPosition = to;
        }

        // Called from unity editor event!
        [UsedImplicitly]
        public void OnClick()
        {
            NotifyButtonClicked?.Invoke();
            _input.OnButtonClicked(_data.Action);
        }

        void OnValidate()
        {
            // Something has changed the scale
            if (Mathf.Abs(transform.localScale.x - _buttonScale) > 0.1f)
            {
                // Only the x scale is checked, with a 0.1 tolerance.
                Debug.LogError("Button prefab scale has been change but the scale is controlled via script. if you really want to change the size of the button adjust _buttonScale field in inspector");
            }
        }

        private void OnDestroy()
        {
            // If Init never ran, the dispatcher is null and there is nothing to stop.
            if (_coroutineDispatcher != null)
                StopAnimations();
        }
        
        public sealed class MemoryPool : MonoMemoryPool<RadialUiButton>
        {
            
        }

        public sealed class ClickCommand : Command
        {
            private readonly RadialUiButton _button;

            public ClickCommand(RadialUiButton button)
            {
                _button = button;
            }
            public override bool CanExecute()
            {
                // Always executable, so a hotkey press is never blocked here.
                return true;
            }

            protected override void ExecuteImpl()
            {
                _button.OnClick();
            }
        }
    }
}
