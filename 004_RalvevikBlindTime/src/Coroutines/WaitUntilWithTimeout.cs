/*
 * A yield instruction that ends when the predicate turns true or when the timeout has passed in
 * Time.time, counted from construction.
 */
using System;
using UnityEngine;

namespace Ralvevik.BlindTime.Coroutines {
    public sealed class WaitUntilWithTimeout : CustomYieldInstruction {
        private readonly Func<bool> _predicate;
        private readonly float _timeout;
        private readonly float _startTime;

        public override bool keepWaiting {
            // With a start of 10 and a timeout of 2, waiting stops at time 12, and the predicate
            // is not called again.
            get { return Time.time - _startTime < _timeout && !_predicate.Invoke(); }
        }

        public WaitUntilWithTimeout(Func<bool> predicate, float timeout) {
            _predicate = predicate;
            _timeout = timeout;
            _startTime = Time.time;
        }
    }
}
