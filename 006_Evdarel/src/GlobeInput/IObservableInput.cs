/*
 * Exposes input as an observable stream that can be suspended and resumed; T is covariant.
 */
using System;

namespace Evdarel.GlobeInput
{
    public interface IObservableInput<out T>
    {
        IObservable<T> Observable { get; }
        void Suspend();
        void Resume();
    }
}
