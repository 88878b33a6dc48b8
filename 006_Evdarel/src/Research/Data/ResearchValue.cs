/*
 * Immutable set of offense, defense and production floats attached to a research node. The
 * constructor takes them in that order.
 */
namespace Evdarel.Research.Data
{
    public readonly struct ResearchValue
    {
        public float Offense { get; }
        public float Defense { get; }
        public float Production { get; }

        public ResearchValue(float offense, float defense, float production)
        {
            Production = production;
            Defense = defense;
            Offense = offense;
        }
    }
}
