/*
 * Tracks one pending expectation of a UI button click. ExpectInput stores a constraint and a pair
 * of callbacks, and OnButtonClicked checks each click against that constraint. A click ends in
 * either the pass callback with the signal or the fail callback. Pass and Fail clear the
 * expectation before invoking their callback, so a callback may register the next expectation
 * without having it wiped.
 */
using System;
using Evdarel.Research.Data;
using Evdarel.Utilities.Logging;
using Ralvevik.BlindUtilities.DebugUtilities;

namespace Evdarel.GlobeInput
{
    public sealed class UIInput : IInput<UIOptionConstraint, string>, IControllableInput<string>
    {
        public UIInput(IResearchLibrary research)
        {
            _research = research.AssertNotNull();
        }
        
        public void ExpectInput(UIOptionConstraint constraint, Action<string> onPassed, Action onFailed)
        {
            // Setting a new expectation while one is pending fails the old one first, so its fail
            // callback still runs.
            if (_onFailed != null || _onPassed != null)
            {
                BlindLog.Warning("Input expectation override!");
                Fail();
            }

            _expected = constraint;
            _onFailed = onFailed;
            _onPassed = onPassed;
        }

        /// <summary>
        /// Forces input successful signal
        /// </summary>
        public void Pass(string signal)
        {
            Action<string> callback = _onPassed;
            // The callback is copied before clearing. If the order were reversed, a new
            // expectation set inside the callback would be erased.
            DropExpectation();
            
            callback?.Invoke(signal);
        }

        /// <summary>
        /// Forces input failure signal
        /// </summary>
        public void Fail()
        {
            Action callback = _onFailed;
            DropExpectation();
            
            callback?.Invoke();
        }

        public void DropExpectation()
        {
            _onFailed = null; 
            _onPassed = null;
        }

        public void OnButtonClicked(string signal)
        {
            // Only the pass callback decides whether input is expected, so an expectation set with
            // a null onPassed ignores every click.
            if (_onPassed == null) // Not expecting input
                return;

            if (MatchSignal(signal))
                Pass(signal);
            else
                Fail();
        }
        
        private bool MatchSignal(string signal)
        {
            switch (_expected)
            {
                case UIOptionConstraint.Anything:         return true;
                case UIOptionConstraint.RadialUIOption:   return RadialUIOption.Match(signal);
                case UIOptionConstraint.ResearchName:     return _research.NodeExists(signal);
                // Nothing fails every click. An undefined enum value throws in the default case.
                case UIOptionConstraint.Nothing:          return false;
                default:                                  throw new ArgumentOutOfRangeException(_expected.ToString());
            }
        }

        private readonly IResearchLibrary _research;
        private          UIOptionConstraint  _expected;
        private          Action<string>   _onPassed;
        private          Action      _onFailed;
    }
}
