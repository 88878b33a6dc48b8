/*
 * Read-only access to legacy flags and to per-superpower stats and achievements, looked up by
 * superpower name.
 */
namespace Evdarel.Data.PersistentData.Migration
{
    public interface ILegacyDataAccess
    {
        bool WorldPeaceAchieved { get; }

        int MaxOpponentsBeaten { get; }

        bool MailSubmitted { get; }

        bool TryGetStats(string superpowerName, out SuperpowerPlayStats stats);

        bool HasConquerAchievement(string superpowerName);
    }
}
