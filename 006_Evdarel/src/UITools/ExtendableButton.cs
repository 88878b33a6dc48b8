/*
 * Lets other code observe the button's selection state. Awake creates the subject seeded with the
 * current state, and each visual state transition then publishes the new state after the base
 * transition has run.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;

namespace Evdarel.UITools
{
    public sealed class ExtendableButton : Button
    {
        private BehaviorSubject<UISelectionState> _stateChanged;

        public IObservable<UISelectionState> StateChanged
        {
            get
            {
                return _stateChanged;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _stateChanged = new BehaviorSubject<UISelectionState>((UISelectionState)currentSelectionState);
        }
        
		protected override void DoStateTransition(SelectionState state, bool instant)
        {
            base.DoStateTransition(state, instant);
            // The null-conditional skips publishing while the subject is still null, which is the
            // case until Awake has run.
            _stateChanged?.OnNext((UISelectionState)state);
        }
    }
}
