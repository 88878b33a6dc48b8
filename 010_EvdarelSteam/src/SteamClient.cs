/*
 * Connects the game's achievement interface to the Steamworks library. The constructor starts the
 * Steam client for one app id, unlock requests turn game ids into Steam ids through the mapping,
 * and Dispose shuts the client down. A failed start is logged instead of thrown, and unlock calls
 * then do nothing.
 */
using System;
using Ralvevik.BlindUtilities.DataUtilities;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Achievements;
using Evdarel.Achievements.Platform;
using Evdarel.TelleTo.Scripts.Achievements.Platform;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using Steamworks;
using Steamworks.Data;

namespace Evdarel.Steam
{
    [UsedImplicitly]
    public sealed class SteamClient : IPlatformAchievements, IDisposable
    {
        private readonly bool _isInitialized;
        private readonly PlatformAchievementsMapping _achievementsMapping;

        public SteamClient(uint appId, PlatformAchievementsMapping achievementsMapping)
        {
            _achievementsMapping = BlindAssertions.AssertNotNull(achievementsMapping);
            try
            {
                // The global qualifier is needed because this class is also named SteamClient;
                // without it the call would resolve to this type.
                global::Steamworks.SteamClient.Init(appId);
                // This is set only if Init returns without throwing, and UnlockAchievement checks
                // it first.
                _isInitialized = true;
                Log("Steam initialized successfully", LogSeverity.Success);
            }
            catch (Exception exception)
            {
                Log("Error initializing steam. See details below:", LogSeverity.Error);
                Log(exception.Message, LogSeverity.Error);
            }
        }
        
        public void UnlockAchievement(string id)
        {
            if (!_isInitialized)
                return;
                
            var achievementId = _achievementsMapping.GetPlatformId(id);
            // A game id with no Steam counterpart is skipped silently.
            if (achievementId.IsNullOrEmpty())
                return;

            var achievement = new Achievement(achievementId);
            // An achievement that is already unlocked is not triggered again.
            if (achievement.State)
                return;
            
            if (!achievement.Trigger())
                Log($"Failed to trigger {achievementId} achievement", LogSeverity.Success);
        }

        public void SetAchievementProgress(string id, AchievementProgress progress)
        {
        }

        public void Dispose()
        {
            global::Steamworks.SteamClient.Shutdown();
        }
        
        private static void Log(string message, LogSeverity severity)
        {
            BlindLog.Log($"[Steam] {message}", severity);
        }
    }
}
