// Stand-in for Facepunch.Steamworks' SteamClient and Achievement: no Steam; achievements kept in memory and logged.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamClient
    {
        internal static readonly Dictionary<string, bool> Achievements = new Dictionary<string, bool>();

        public static bool IsValid { get; private set; }
        public static uint AppId { get; private set; }

        public static void Init(uint appid, bool asyncCallbacks = true)
        {
            if (IsValid)
                throw new Exception("Calling SteamClient.Init but is already initialized");
            // Only app id 0 fails here; the real Init fails whenever Steam can't start.
            if (appid == 0)
                throw new Exception("SteamApi_Init returned false. Steam isn't running, couldn't find Steam, AppId is ureleased, Don't own AppId.");
            AppId = appid;
            IsValid = true;
            UnityEngine.Debug.Log($"[Steamworks] initialized for app {appid}");
        }

        public static void Shutdown()
        {
            if (IsValid)
                UnityEngine.Debug.Log("[Steamworks] shut down");
            IsValid = false;
        }
    }
}

namespace Steamworks.Data
{
    public struct Achievement
    {
        public Achievement(string name) => Identifier = name;

        public string Identifier { get; }
        /// <summary>
        /// Facepunch returns Steam's display name; this returns the identifier.
        /// </summary>
        public string Name => Identifier;

        public bool State
        {
            get
            {
                lock (SteamClient.Achievements)
                    return SteamClient.Achievements.TryGetValue(Identifier, out var achieved) && achieved;
            }
        }

        /// <summary>
        /// apply is ignored; Facepunch stores stats when it is true.
        /// </summary>
        public bool Trigger(bool apply = true) => Set(true);

        public bool Clear() => Set(false);

        private bool Set(bool achieved)
        {
            if (!SteamClient.IsValid)
                return false;
            lock (SteamClient.Achievements)
                SteamClient.Achievements[Identifier] = achieved;
            UnityEngine.Debug.Log($"[Steamworks] achievement {Identifier} {(achieved ? "unlocked" : "cleared")}");
            return true;
        }

        public override string ToString() => Identifier;
    }
}
