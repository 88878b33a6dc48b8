/*
 * Maps a game action type to the one-character symbol used to label it.
 */
using System.Collections.Generic;

namespace Evdarel.GameActions
{
    public static class GameActionTypeExtensions
    {
        private static readonly Dictionary<GameActionType, string> GameActionSymbols =
            new Dictionary<GameActionType, string>
            {
                { GameActionType.Construct, "M" },
                { GameActionType.Deconstruct, "M" },
                { GameActionType.Attack, "M" },
                { GameActionType.Defend, "M" },
                { GameActionType.Cooldown, "M" },
                { GameActionType.Research, "R" },
                { GameActionType.Expand, "E" },
            };

        /// <summary>
        /// Five types share the same letter. Any type not in the table, including combined flags,
        /// gets a single space, so the result is always one character.
        /// </summary>
        public static string GetSymbol(this GameActionType actionType)
        {
            return GameActionSymbols.TryGetValue(actionType, out var symbol)
                ? symbol
                : " ";
        }
    }
}
