/*
 * Reads progress kept by the older save format in PlayerPrefs, using the string form of a record
 * looked up in the data repository as each PlayerPrefs key. Per-superpower values come from the
 * "Migrations" table and global flags from "MigrationOthers". A missing PlayerPrefs entry reads as
 * 0, so absent legacy data comes back as not played, not won and not unlocked.
 */
using Ralvevik.DataManagement;
using JetBrains.Annotations;
using UnityEngine;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Data.PersistentData.Migration
{
    [UsedImplicitly]
    public sealed class LegacyDataAccess : ILegacyDataAccess
    {
        private readonly IDataRepositoryReader _dataReader;

        public bool WorldPeaceAchieved => GetBoolValue("WorldPeaceKey");
        public bool MailSubmitted => GetBoolValue("MailSubmissionKey");

        /// <summary>
        /// Checks the flags from highest to lowest and returns the first one that is set, so
        /// Win9Key set with Win10Key unset yields 9; with none set the result is 0.
        /// </summary>
        public int MaxOpponentsBeaten {
            get {
                if (GetBoolValue("Win10Key")) {
                    return 10;
                }

                if (GetBoolValue("Win9Key")) {
                    return 9;
                }

                if (GetBoolValue("Win8Key")) {
                    return 8;
                }

                return 0;
            }
        }

        public LegacyDataAccess(IDataRepositoryReader dataReader) => _dataReader = AssertNotNull(dataReader);

        public bool TryGetStats(string superpowerName, out SuperpowerPlayStats stats)
        {
            stats = new SuperpowerPlayStats {
                SuperpowerName = superpowerName,
                PlayCount = GetSuperpowerValue(superpowerName, "PlayCountKey"),
            };
            // Stops early for a superpower that was never played, leaving WinCount and WonHardcore
            // at their defaults and returning false so the caller skips it.
            if (stats.PlayCount == 0) {
                return false;
            }
            stats.WinCount = GetSuperpowerValue(superpowerName, "WinCountKey");
            stats.WonHardcore = GetSuperpowerValue(superpowerName, "HardcoreModeKey") > 0;
            return true;
        }

        public bool HasConquerAchievement(string superpowerName) => GetSuperpowerValue(superpowerName, "ConquerKey") > 0;
        
        private int GetSuperpowerValue(string superpowerName, string valueKey) {
            DataRecord record = _dataReader.Read("Migrations", superpowerName, valueKey);
            // A record with no values gives no key to read, so 0 is returned without touching
            // PlayerPrefs.
            if (record.Values.Count <= 0) {
                return 0;
            }
            return PlayerPrefs.GetInt(record.ToString(), 0);
        }
        
        private bool GetBoolValue(string valueKey) {
            DataRecord record = _dataReader.Read("MigrationOthers", valueKey);
            return PlayerPrefs.GetInt(record.ToString(), 0) > 0;
        }
    }
}
