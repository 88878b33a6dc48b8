/*
 * Builds the shared setup for the model tests. GameData reads the design data folder next to the
 * tests, loading JSON files into ScriptableObjects and other files as text. MatchRig fills a new
 * DiContainer through the game's installers, then creates a session and resolves the game actions
 * controller. Recorder logs every call to the outside service interfaces as a string, and Idle
 * answers construction and attack queries with null or zero. GameData's module initializer sets
 * GAME_CONTENT_PATH when the assembly loads, before any test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Evdarel.Achievements;
using Evdarel.Achievements.Platform;
using Evdarel.Analytics;
using Evdarel.Analytics.API;
using Evdarel.Constructions;
using Evdarel.Cooldowns;
using Evdarel.Data;
using Evdarel.Game.Session;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Rockets.Data;
using Evdarel.Rockets.Offenders;
using Evdarel.Serialization;
using Evdarel.Session;
using Evdarel.Session.Generated;
using Evdarel.Superpowers;
using Ralvevik.BlindTime.TimeControl;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.MVRP.Model;
using UnityEngine;
using Zenject;

namespace Tests.Game
{
    /// <summary>The game's design data (006_Evdarel/data), read as the host reads it into assets.</summary>
    internal static class GameData
    {
        /// <summary>
        /// Built from this source file's compile-time path (see Here), not from the working
        /// directory, so it still points at 006_Evdarel/data two folders up when the binaries run
        /// elsewhere.
        /// </summary>
        public static readonly string Dir = Path.GetFullPath(Path.Combine(Here(), "../../006_Evdarel/data"));

        // The test binaries may sit outside the tree (BUILD_SLOT), where the I2 stand-in would not find its table.
        [ModuleInitializer]
        internal static void PointLocalizationAtTheData()
        {
            // An existing non-empty GAME_CONTENT_PATH is kept, and only a missing or empty one is
            // replaced with Dir.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_CONTENT_PATH")))
                Environment.SetEnvironmentVariable("GAME_CONTENT_PATH", Dir);
        }

        public static string Text(string file) => File.ReadAllText(Path.Combine(Dir, file));

        /// <summary>
        /// Writes the file's JSON over a fresh instance, so any field the file leaves out keeps its
        /// default value; a missing file throws from File.ReadAllText.
        /// </summary>
        public static T Asset<T>(string file) where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            JsonUtility.FromJsonOverwrite(Text(file), asset);
            return asset;
        }

        /// <summary>
        /// The compiler fills in the caller's file path, so with no argument this returns the
        /// folder that holds this source file.
        /// </summary>
        private static string Here([CallerFilePath] string file = "") => Path.GetDirectoryName(file);
    }

    /// <summary>What the model tests stand on of Bootstrap and GameScene: design tables, superpowers, time and update
    /// loop, session (local player 0), serialization, game actions, cooldowns and rocket data, by the game's installers.</summary>
    internal static class MatchRig
    {
        /// <summary>
        /// Each call builds a new container and a new globe object, with bindings made in the order
        /// the game's installers expect.
        /// </summary>
        public static DiContainer Build()
        {
            var container = new DiContainer();
            var globe = new GameObject("globe");
            // In Unity, a component added to an inactive GameObject gets no Awake until the object
            // is activated, so SuperpowersInfo is filled from JSON before any of its Awake runs.
            globe.SetActive(false);
            var superpowers = globe.AddComponent<SuperpowersInfo>();
            JsonUtility.FromJsonOverwrite(GameData.Text("SuperpowersInfo.json"), superpowers);
            container.BindInterfacesTo<SuperpowersInfo>().FromInstance(superpowers).AsSingle();
            container.Bind<ITimeManager>().To<TimeManager>().AsSingle();
            container.BindInterfacesAndSelfTo<UpdateManager>().AsSingle();
            // Every .csv file under data/tables becomes a TextAsset named after the file without
            // its extension.
            DataRepositoryInstaller.Install(container, Directory.GetFiles(Path.Combine(GameData.Dir, "tables"), "*.csv")
                .Select(f => new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) }).ToList());
            SessionInstallerBase.Install(container);
            SerializationInstaller.Install(container);
            GameActionInstaller.Install(container);
            CooldownsInstaller.Install(container);
            container.BindInterfacesTo<RocketsRepository>().AsSingle();

            // Created only after every installer has run, and then given a description with an
            // empty weapon list and an empty int list.
            var session = container.Resolve<IModelFactory<ISession>>().Create();
            session.GameSessionDescription = new GameSessionDescription(
                new GameSessionConfigModel(1, 1, new List<WeaponType>(), new List<int>()));
            // Resolving here makes the container create the controller now, even though the
            // returned instance is not kept.
            container.Resolve<GameActionsController>();
            return container;
        }
    }

    /// <summary>Records what reaches the outside services (analytics, ads reporting, platform achievements).</summary>
    internal sealed class Recorder : IAnalyticsHandler, IAnalyticsApi, IPlatformAchievements
    {
        /// <summary>
        /// Calls are appended in order as strings: an event id by name, a game event as
        /// "id:superpower", and achievement progress as "id current/required".
        /// </summary>
        public readonly List<string> Log = new List<string>();
        public void TriggerEvent(AnalyticsEventID eventID) => Log.Add(eventID.ToString());
        public void TriggerEventWithGameData(AnalyticsEventID eventID, GameEventData data) => Log.Add($"{eventID}:{data.SuperpowerId}");
        public void SetOptOut(bool optOut) => Log.Add($"optOut:{optOut}");
        public void StartSession() => Log.Add("start");
        public void StopSession() => Log.Add("stop");
        public void UnlockAchievement(string id) => Log.Add(id);
        public void SetAchievementProgress(string id, AchievementProgress progress) => Log.Add($"{id} {progress.CurrentProgress}/{progress.RequiredProgress}");
    }

    /// <summary>Parts of a match that the rule under test only needs to exist.</summary>
    internal sealed class Idle : IConstructionController, IAttacksEnRouteWatcher
    {
        /// <summary>
        /// Construction and deconstruction requests return null rather than a game action.
        /// </summary>
        public IGameAction StartConstruction(ISuperpower power, INation nation, WeaponType constructedWeapon) => null;
        public IGameAction StartDeconstruction(INation nation) => null;
        /// <summary>
        /// Every country looks unattacked: it has zero attacks and zero potential damage, and its
        /// attack list is null rather than empty.
        /// </summary>
        public int GetNumberOfAttacksOnCountry(int graphId) => 0;
        public float GetPotentialDamageToCountry(int graphId) => 0;
        public List<IOffender> GetAttacksOnCountry(int graphId) => null;
    }
}
