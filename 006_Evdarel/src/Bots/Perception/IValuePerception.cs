/*
 * Four float scores, comparable to other perceptions so that lists of them can be sorted.
 */
using System;

namespace Evdarel.Bots.Perception
{
    public interface IValuePerception : IComparable<IValuePerception>
    {
        float Overall { get; }

        float Defense { get; }

        float Offense { get; }

        float Production { get; }
    }

}
