/*
 * Fixed trait values for a bot with equal production, offensive and defensive bias of 1, plus an
 * emotion priority order built in the constructor.
 */
using System.Collections.Generic;
using Evdarel.Bots.Strategies;
using JetBrains.Annotations;

namespace Evdarel.Bots.Personalities
{
    [UsedImplicitly]
    public sealed class BalancedBotPersonality : IBotPersonality
    {
        public float ProductionBias => 1f;
        public float OffensiveBias => 1f;
        public float DefensiveBias => 1f;
        public float Opportunism => 0.25f;
        public float Treachery => 0.3f;

        public override string ToString()
        {
            return "<b>BalancedBotPersonality</b>";
        }

        public IReadOnlyList<BotEmotion> EmotionPriorities { get; }

        public float Vindictiveness => 0.25f;
        public float Jealousy => 0.5f;
        public float Ruthlessness => 0.25f;

        public BalancedBotPersonality()
        {
            // The first item picks the larger of Jealousy and Ruthlessness. Here 0.5 beats 0.25,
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
