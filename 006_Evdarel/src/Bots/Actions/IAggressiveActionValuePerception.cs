/*
 * Adds the target superpower id and graph id to an action value perception.
 */
using Evdarel.Bots.Perception;

namespace Evdarel.Bots.Actions
{
    public interface IAggressiveActionValuePerception : IActionValuePerception
    {
        int TargetSuperpowerId { get; }
        int TargetGraphId { get; }
    }
}
