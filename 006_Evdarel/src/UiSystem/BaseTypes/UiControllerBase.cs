/*
 * Each Show and Hide bumps a version counter and gives the transition a callback that checks it,
 * so only the latest call finishes. Subclasses hook in through SetProperties, AwakeImpl,
 * OnDestroyImpl and OnHide, since Awake and OnDestroy are not virtual, and the Canvas is found or
 * added on first use.
 */
using System;
using UnityEngine;

namespace Evdarel.UiSystem.BaseTypes
{
    /// <summary>
    /// Shared body of windows and groups: the canvas object is switched on before the enter
    /// transition (index 0) and off after the exit transition (index 1).
    /// </summary>
    public abstract class UiControllerBase : MonoBehaviour, IUiController
    {
        [SerializeField] private string _id;
        [SerializeField] private Canvas _canvas;
        /// <summary>
        /// A null slot means no animation: its callback runs at once.
        /// </summary>
        [SerializeField] private UiTransition[] _transitions;

        private bool _isVisible;
        // Raised on every show and hide, so a transition that ends after a newer call is ignored.
        private int _transitionVersion;

        public event Action<IUiController> NotifyEnterTransitionFinished;
        public event Action<IUiController> NotifyExitTransitionFinished;
        public event Action<IUiController> NotifyClose;
        public event Action<IUiController> NotifyUiDestroyed;

        public string Id => _id;
        public bool IsVisible => _isVisible;
        public Transform Transform => transform;

        public Canvas Canvas
        {
            get
            {
                // With no serialized Canvas, one on this object is used, or added, so the getter
                // always returns one.
                if (_canvas == null)
                {
                    _canvas = GetComponent<Canvas>();
                    if (_canvas == null)
                    {
                        _canvas = gameObject.AddComponent<Canvas>();
                    }
                }

                return _canvas;
            }
        }

        /// <summary>
        /// The canvas is switched on first, so Awake has run before the properties arrive.
        /// </summary>
        public void Show(IUiProperties props)
        {
            Canvas.gameObject.SetActive(true);
            SetProperties(props);
            Show();
        }

        public void Show()
        {
            // Unlike Hide there is no visible check, so showing a shown controller restarts the
            // enter transition.
            _isVisible = true;
            int version = ++_transitionVersion;
            Canvas.gameObject.SetActive(true);
            RunTransition(0, () =>
            {
                if (version == _transitionVersion)
                {
                    NotifyEnterTransitionFinished?.Invoke(this);
                }
            });
        }

        public void Hide(bool animate)
        {
            // An already hidden controller returns before OnHide, NotifyClose or any transition.
            if (_isVisible == false)
            {
                return;
            }

            _isVisible = false;
            int version = ++_transitionVersion;
            // OnHide and NotifyClose run before any exit animation, while
            // NotifyExitTransitionFinished waits for it.
            OnHide();
            NotifyClose?.Invoke(this);

            void Finish()
            {
                // A Show after this Hide has bumped the version, so the canvas stays on.
                if (version != _transitionVersion)
                {
                    return;
                }

                Canvas.gameObject.SetActive(false);
                NotifyExitTransitionFinished?.Invoke(this);
            }

            if (animate)
            {
                RunTransition(1, Finish);
            }
            else
            {
                // Without animation the canvas goes off within this call.
                Finish();
            }
        }

        public UiTransition[] GetDefaultTransitions()
        {
            if (_transitions == null || _transitions.Length < 2)
            {
                // A null or short array is grown to two slots, the new ones null, and stored back,
                // so indexes 0 and 1 always exist.
                Array.Resize(ref _transitions, 2);
            }

            return _transitions;
        }

        public void SetDefaultTransitions(UiTransition[] transitions)
        {
            // Stored as given; a null or short array is grown on the next GetDefaultTransitions.
            _transitions = transitions;
        }

        protected virtual void SetProperties(IUiProperties properties)
        {
        }

        protected virtual void AwakeImpl()
        {
        }

        protected virtual void OnDestroyImpl()
        {
        }

        protected virtual void OnHide()
        {
        }

        protected void Awake()
        {
            AwakeImpl();
        }

        protected void OnDestroy()
        {
            OnDestroyImpl();
            // NotifyUiDestroyed fires after the subclass hook has run.
            NotifyUiDestroyed?.Invoke(this);
        }

        private void RunTransition(int index, Action callWhenFinished)
        {
            var transition = GetDefaultTransitions()[index];
            if (transition == null)
            {
                callWhenFinished();
                return;
            }

            // The transition gets this object's transform, which may not be the canvas object.
            transition.Transition(transform, callWhenFinished);
        }
    }
}
