/*
 * Scores one nation perception separately for offense, defense and production; every argument is
 * marked NotNull, so callers must not pass null.
 */
using JetBrains.Annotations;

namespace Evdarel.Bots.Perception
{
    public interface ITilePerceptionAlgorithm
    {
        float GetOffense([NotNull] INationValuePerception perception);

        float GetDefense([NotNull] INationValuePerception perception);
        
        float GetProduction([NotNull] INationValuePerception perception);
    }
}
