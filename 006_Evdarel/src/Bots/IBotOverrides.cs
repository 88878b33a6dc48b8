/*
 * Two settable flags for a bot, Freeze and Override.
 */
namespace Evdarel.Bots
{
	public interface IBotOverrides
	{
		bool Freeze { get; set; }
		bool Override { get; set; }
	}
}
