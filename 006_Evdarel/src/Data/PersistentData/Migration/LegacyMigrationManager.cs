/*
 * Moves legacy progress into the new progression data once per install. InitializeAsync asks the
 * migration lock whether work is needed, then for every superpower the reader reports gathers
 * stats and conquer achievements through ILegacyDataAccess, fills the global flags, writes the
 * result immediately and marks the lock complete. All work runs synchronously, and the returned
 * task has already finished.
 */
using System.Threading.Tasks;
using Evdarel.AsyncLoading;
using UniRx;
using JetBrains.Annotations;
using Evdarel.Superpowers;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Data.PersistentData.Migration
{
    [UsedImplicitly]
    public sealed class LegacyMigrationManager : IAsyncInitializable
    {
        private readonly IMigrationLock _migrationLock;
        private readonly ILegacyDataAccess _legacyDataAccess;
        private readonly ISuperpowersReader _superpowersReader;
        private readonly IPersistentDataAccess<PersistentProgressionData> _persistentDataAccess;

        /// <summary>
        /// Always 1, because initialization finishes before InitializeAsync returns and there is no
        /// partial progress to report.
        /// </summary>
        public IReadOnlyReactiveProperty<float> Progress { get; }

        public LegacyMigrationManager(
            ILegacyDataAccess legacyDataAccess, IMigrationLock migrationLock,
            IPersistentDataAccess<PersistentProgressionData> persistentDataAccess,
            ISuperpowersReader superpowersReader
        ) {
            _migrationLock = AssertNotNull(migrationLock);
            _legacyDataAccess = AssertNotNull(legacyDataAccess);
            _persistentDataAccess = AssertNotNull(persistentDataAccess);
            _superpowersReader = AssertNotNull(superpowersReader);
            Progress = new ReactiveProperty<float>(1);
        }

        public Task<Result> InitializeAsync()
        {
            Task<Result> Ok() => Task.FromResult(Result.CreateOk());
            if (!_migrationLock.IsMigrationNeeded()) {
                return Ok();
            }
            var progressData = PersistentProgressionData.CreateEmpty();
            var availableSuperpowers = _superpowersReader.AvailableSuperpowers;
            for (var i = 0; i < availableSuperpowers.Count; i++) {
                string superpowerName = availableSuperpowers[i].Name;
                // Only superpowers that were played contribute stats, and GamesPlayed sums their
                // play counts: plays of 3 and 4 give 7.
                if (_legacyDataAccess.TryGetStats(superpowerName, out var stats)) {
                    progressData.GamesPlayed += stats.PlayCount;
                    progressData.SuperpowerPlayStats.Add(stats);
                }

                if (_legacyDataAccess.HasConquerAchievement(superpowerName)) {
                    progressData.ConqueringAchievementsUnlocked.Add(superpowerName);
                }
            }
            progressData.MailSubmitted = _legacyDataAccess.MailSubmitted;
            progressData.WorldPeaceAchieved = _legacyDataAccess.WorldPeaceAchieved;
            progressData.MaxOpponentsBeaten = _legacyDataAccess.MaxOpponentsBeaten;
            // Set to the sum of WinCount over the collected stats, so 2 wins with one superpower
            // and 1 with another give 3.
            progressData.CharactersUnlocked = progressData.WinsCount;
            _persistentDataAccess.WriteImmediate(progressData);
            // The lock is completed only after the write, so if the write throws, the migration
            // runs again on the next start.
            _migrationLock.CompleteMigration();
            return Ok();
        }
    }
}
