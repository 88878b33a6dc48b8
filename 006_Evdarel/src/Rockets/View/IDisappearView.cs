/*
 * Tells a view to disappear, handing it a disposable.
 */
using System;

namespace Evdarel.Rockets.View
{
    public interface IDisappearView
    {
        void Disappear(IDisposable disposable);
    }
}
