/*
 * Creates a bot strategy; no arguments are passed in.
 */
namespace Evdarel.Bots.Strategies
{
    public interface IBotStrategyFactory
    {
        IBotStrategy Create();
    }
}
