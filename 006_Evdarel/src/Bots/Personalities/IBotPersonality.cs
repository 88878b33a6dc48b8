/*
 * Bot personality as float traits plus an ordered BotEmotion list. Jealousy and Ruthlessness
 * appear both as traits and as ranked emotions.
 */
using System.Collections.Generic;

namespace Evdarel.Bots.Personalities
{
	public interface IBotPersonality
	{
		float ProductionBias { get; }
		float OffensiveBias { get; }
		float DefensiveBias { get; }
		float Opportunism { get; }
		float Vindictiveness { get; }
		float Jealousy { get; }
		float Ruthlessness { get; }
		float Treachery { get; }

		IReadOnlyList<BotEmotion> EmotionPriorities { get; }
	}
}
