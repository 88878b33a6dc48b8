/*
 * Window properties that carry the match result; GameEndingWindow reads it to pick the win or lose
 * text and to show or hide the hardcore marker.
 */
using System;
using Evdarel.UiSystem.Window;

namespace Evdarel.Game.Ending
{
    [Serializable]
    public class GameEndingProperties : WindowProperties
    {
        public readonly MatchResult MatchResult;

        public GameEndingProperties(MatchResult matchResult)
        {
            MatchResult = matchResult;
        }
    }
}
