/*
 * Exposes a Unit completion stream and an Unzombify call.
 */
using System;
using UniRx;

namespace Evdarel.Rockets.ViewZombies
{
    public interface IViewZombie
    {
        IObservable<Unit> WaitForCompletion { get; }
        void Unzombify();
    }
}
