/*
 * Fixed trait values for a bot that weighs offense above production and defense, with an emotion
 * priority order built in the constructor.
 */
using System.Collections.Generic;
using Evdarel.Bots.Strategies;
using JetBrains.Annotations;

namespace Evdarel.Bots.Personalities
{
    [UsedImplicitly]
    public sealed class AggressiveBotPersonality : IBotPersonality
    {
        public float ProductionBias => 0.8f;
        public float OffensiveBias => 1.5f;
        public float DefensiveBias => 0.7f;
        public float Opportunism => 0.75f;
        public float Treachery => 0.4f;

        public override string ToString()
        {
            return "<b>AggressiveBotPersonality</b>";
        }

        public IReadOnlyList<BotEmotion> EmotionPriorities { get; }

        public float Vindictiveness => 2f / 3;
        public float Jealousy => 2f / 3;
        public float Ruthlessness => 0.1f;

        public AggressiveBotPersonality()
        {
            // PrioritiesList.Add skips duplicates, so the first entry is whichever of Jealousy and
            // Ruthlessness is larger, with ties going to Ruthlessness. Here 2/3 beats 0.1, which
            // gives Jealousy then Ruthlessness.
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
