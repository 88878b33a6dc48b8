/*
 * Registers a callback on an action at a given progress value.
 */
using System;

namespace Evdarel.GameActions
{
    public interface IActionCallbacksInput
    {
        void AddCallback(IGameAction target, float progress, Action callback);
    }
}
