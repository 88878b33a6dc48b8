/*
 * Checks whether migration is needed and marks it complete.
 */
namespace Evdarel.Data.PersistentData.Migration
{
    public interface IMigrationLock
    {
        bool IsMigrationNeeded();
        void CompleteMigration();
    }
}
