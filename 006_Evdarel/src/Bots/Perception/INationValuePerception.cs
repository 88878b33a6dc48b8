/*
 * Value perception of one country as a bot sees it. It adds the raw inputs, such as adjacency
 * counts, hit points, rocket counts, and silo and activity figures. ITilePerceptionAlgorithm takes
 * this perception and returns offense, defense and production scores from it.
 */
namespace Evdarel.Bots.Perception
{
    public interface INationValuePerception : IValuePerception
    {
        int CountryGraphId { get; }
        int Owner { get; }
        bool WasDestroyed { get; }
        bool IsCapital { get; }
        float HitPoints { get; }
        int TilesAdjacency { get; }
        int CountriesAdjacency { get; }
        int SelfAdjacency { get; }
        int EnemiesAdjacency { get; }
        int AttacksEnRoute { get; }
        float ChileFactor { get; }
        int AttackersCount { get; }
        int RocketsVariety { get; }
        int DefendersCount { get; }
        int SiloCapacity { get; }
        float ActivityProgress { get; }
    }
}
