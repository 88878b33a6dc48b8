/*
 * Sets an input expectation under a constraint with optional pass and fail callbacks;
 * DropExpectation withdraws it.
 */
using System;

namespace Evdarel.GlobeInput
{
    public interface IInput<in TConstraint, out TResult>
    {
        void ExpectInput(TConstraint constraint, Action<TResult> onPassed = null, System.Action onFailed = null);
        void DropExpectation();
    }
}
