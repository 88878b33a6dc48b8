/*
 * Uses whether a file exists as a one-time flag: migration counts as needed until
 * CompleteMigration creates the file, and as done from then on.
 */
using System.IO;
using JetBrains.Annotations;

namespace Evdarel.Data.PersistentData.Migration
{
    [UsedImplicitly]
    public sealed class FileMigrationLock : IMigrationLock
    {
        private readonly string _fileName;

        public FileMigrationLock(string fileName) => _fileName = fileName;

        public bool IsMigrationNeeded() => !File.Exists(_fileName);
        public void CompleteMigration() => File.Create(_fileName);
    }
}
