/*
 * Immutable record of a finished match. MatchEndTracker builds it and MatchResultReporter passes
 * it to progression, ending windows and analytics.
 */
namespace Evdarel.Game
{
    public readonly struct MatchResult
    {
        public readonly GameResult Result;
        public readonly string SuperpowerName;
        public readonly bool IsHardcore;
        public readonly int OpponentsCount;

        public MatchResult(GameResult result, string superpowerName, bool isHardcore, int opponentsCount)
        {
            Result = result;
            SuperpowerName = superpowerName;
            IsHardcore = isHardcore;
            OpponentsCount = opponentsCount;
        }
    }
}
