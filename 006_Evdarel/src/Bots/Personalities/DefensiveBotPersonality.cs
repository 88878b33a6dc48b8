/*
 * Fixed trait values for a bot that favours defense over offense, plus an emotion priority order
 * built in the constructor.
 */
using System.Collections.Generic;
using Evdarel.Bots.Strategies;
using JetBrains.Annotations;

namespace Evdarel.Bots.Personalities
{
    [UsedImplicitly]
    public sealed class DefensiveBotPersonality : IBotPersonality
    {
        public float ProductionBias => 1f;
        public float OffensiveBias => 0.7f;
        public float DefensiveBias => 1.3f;
        public float Opportunism => 0.75f;
        public float Treachery => 0.2f;

        public override string ToString()
        {
            return "<b>DefensiveBotPersonality</b>";
        }

        public IReadOnlyList<BotEmotion> EmotionPriorities { get; }

        public float Vindictiveness => 1f / 3;
        public float Jealousy => 2f / 3;
        public float Ruthlessness => 1f / 3;

        public DefensiveBotPersonality()
        {
            // The first item picks the larger of Jealousy and Ruthlessness. Here 2/3 beats 1/3,
            // and Add then skips the repeated Jealousy, leaving Jealousy then Ruthlessness.
            var emotionPriorities = new PrioritiesList<BotEmotion>
            {
                Jealousy > Ruthlessness ? BotEmotion.Jealousy : BotEmotion.Ruthlessness,
                BotEmotion.Jealousy,
                BotEmotion.Ruthlessness
            };
            EmotionPriorities = emotionPriorities;
        }
    }
}
