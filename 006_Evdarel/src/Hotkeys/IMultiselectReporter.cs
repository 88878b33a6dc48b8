/*
 * Raises an event carrying the new multiselect state when it changes.
 */
using System;

namespace Evdarel.Hotkeys
{
    public interface IMultiselectReporter
    {
        event Action<bool> MultiselectChanged;
    }
}
