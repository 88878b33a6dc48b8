/*
 * Callback taking the name of the superpower whose conquer achievement was unlocked.
 */
namespace Evdarel.Achievements
{
	public interface IConquerAchievementReporter
	{
		void OnConquerAchievementUnlocked(string superpowerName);
	}
}
