/*
 * Gives a strength perception of any opponent, looked up by superpower id, or of the bot itself.
 */
namespace Evdarel.Bots.Perception
{
    public interface IBotPerception
    {
        SuperpowerStrengthPerception PerceiveOpponent(int superpowerId);
        SuperpowerStrengthPerception PerceiveSelf();
    }
}
