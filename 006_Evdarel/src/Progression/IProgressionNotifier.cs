/*
 * Raises an event whenever progression updates.
 */
using System;

namespace Evdarel.Progression
{
    public interface IProgressionNotifier
    {
        event Action ProgressionUpdated;
    }
}
