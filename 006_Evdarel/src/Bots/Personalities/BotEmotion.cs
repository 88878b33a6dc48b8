/*
 * Emotions that a bot personality ranks in its EmotionPriorities list.
 */
namespace Evdarel.Bots.Personalities
{
	public enum BotEmotion
	{
		Jealousy, Ruthlessness
	}
}
