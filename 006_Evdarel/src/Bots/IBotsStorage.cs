/*
 * Returns the bot stored for a given superpower ID.
 */
namespace Evdarel.Bots
{
	public interface IBotsStorage
	{
		IBot GetBotBySuperpowerId(int superpowerId);
	}
}
