/*
 * Loads the Bootstrap scene through the registered stages and drives the engine loop to check the
 * game's start. The tests check that the bootstrap container resolves the game's services, that
 * startup reaches the main menu, that first-launch data is written, and that the shipped design
 * tables read back with known values. Each instance points GAME_DATA_PATH at a new temporary
 * folder, then restores the variable and deletes the folder in Dispose. The Collection attribute
 * keeps these tests from running in parallel with other tests in the same collection.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Evdarel.Achievements.Unlocks;
using Evdarel.Analytics;
using Evdarel.Application;
using Evdarel.Bots;
using Evdarel.Data;
using Evdarel.Data.PersistentData;
using Evdarel.Data.PersistentData.Migration;
using Evdarel.Research.Data;
using Evdarel.Research.Effects;
using Evdarel.Rockets;
using Evdarel.Rockets.Data;
using Evdarel.SceneSystem;
using Evdarel.Tutorial;
using Evdarel.UiSystem;
using Host;
using Ralvevik.DataManagement;
using Tests.Libraries;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Scenes = Evdarel.Game.Scenes;

namespace Tests.Start
{
    /// <summary>
    /// The Bootstrap scene as the host registers it (its installers, the shipped design data), loaded into the engine
    /// stand-in with its own persistent-data folder.
    /// </summary>
    [Collection(EngineCollection.NAME)]
    public sealed class StartTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" format (no dashes) gives each test its own folder.
        /// </summary>
        private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved so Dispose can put the variable back as it was.
        /// </summary>
        private readonly string _oldDataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");

        public StartTests()
        {
            // Only filled in when unset; the path is resolved from this source file's directory,
            // not from the working directory.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_CONTENT_PATH")))
                Environment.SetEnvironmentVariable("GAME_CONTENT_PATH", Path.GetFullPath(Path.Combine(Here(), "../../006_Evdarel/data")));
            // Both variables are set before the scene load, so bootstrapping sees this test's
            // folders.
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", _dataPath);
            EngineLoop.Reset();
            Stage.RegisterAll();
            SceneManager.LoadScene(Scenes.Bootstrap);
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", _oldDataPath);
            Directory.Delete(_dataPath, true);
        }

        /// <summary>
        /// CallerFilePath supplies this source file's compile-time path, so Here() gives the file's
        /// own directory.
        /// </summary>
        private static string Here([CallerFilePath] string file = "") => Path.GetDirectoryName(file);

        /// <summary>
        /// Valid only after the constructor's LoadScene has set up the Bootstrap stage.
        /// </summary>
        internal static T Resolve<T>() => Stage.Bootstrap.Container.Resolve<T>();

        [Fact]
        public void BootstrapInstallersResolveAndTheStartReachesTheMainMenu()
        {
            Assert.NotNull(Resolve<ApplicationController>());
            Assert.NotNull(Resolve<AppSceneManager>());
            Assert.NotNull(Resolve<TutorialController>());
            Assert.NotNull(Resolve<AnalyticsManager>());
            var ui = Resolve<UiManager>();
            foreach (var id in new[] { "Intro", "MainMenu", "SuperpowerSelectionWindow", "Game", "Tutorial", "Confirmation" })
                Assert.True(ui.IsUiRegistered(id), id);

            // 90 steps of 1/30 s simulate three seconds, more than the one-second intro needs.
            for (int i = 0; i < 90; i++) EngineLoop.Step(1f / 30f);

            Assert.True(SceneManager.GetSceneByName(Scenes.MainMenu).isLoaded);
            Assert.True(SceneManager.GetSceneByName(Scenes.Environment).isLoaded);
            // First launch: the migration wrote the progression file, and the unlocks were seeded from InitialValues.
            Assert.True(File.Exists(Path.Combine(_dataPath, "Progression.fs")));
            Assert.True(File.Exists(Path.Combine(_dataPath, ".legacyMigrationLock")));
            var unlocks = Resolve<UnlocksInfo>();
            Assert.True(unlocks.IsSuperpowerUnlocked("Russia"));
            Assert.False(unlocks.IsSuperpowerUnlocked("China"));
            Assert.True(unlocks.IsSuperweaponUnlocked(WeaponType.Tsar));
            // After the intro (its animation lasts a second), the main menu is the open window.
            Assert.Equal(new[] { "MainMenu" }, Array.ConvertAll(Program.OpenWindows(), w => w.Id));
        }

        [Fact]
        public void TheShippedTablesReadAsTheGameReadsThem()
        {
            var reader = Resolve<IDataRepositoryReader>();
            var design = Resolve<StaticData>();
            Assert.Equal(8, design.MaxSiloCapacity);
            Assert.Equal(15f, design.ExpansionTime);
            Assert.Equal(20, design.BotsAPM);

            var rockets = new RocketsRepository();
            rockets.Init(reader);
            Assert.Equal(new[] { 6f, 5f, 4f }, rockets.GetByType(WeaponType.Cruise).BuildTime);
            Assert.Equal(new[] { 20f, 19f, 18f }, rockets.GetOffenderData(WeaponType.ICBM).DeliveryTime);
            Assert.True(rockets.IsDefender(WeaponType.IronDome_CHILD));

            Assert.True(new ResearchLibrary(reader).IsSuperweaponResearch("SUPERWEAPON_2"));
            Assert.NotNull(new ResearchEffectsRepository(reader).Get("09_TN_4"));
            Assert.Equal(1, new EffectsBlackboard.Factory(reader).Create().Get<int>("Cruise"));
            Assert.Equal(1f, new SuperweaponsPerception(reader).GetPerception(WeaponType.Tsar).Offense);

            // Migrations and MigrationOthers name the old PlayerPrefs keys.
            PlayerPrefs.SetInt("USA_Plays", 3);
            PlayerPrefs.SetInt("WorldPeace", 1);
            // The reader is given the values set just above: USA_Plays = 3 gives a PlayCount of 3
            // for "USA", and the mail key is never set, so MailSubmitted is false.
            var legacy = new LegacyDataAccess(reader);
            Assert.True(legacy.TryGetStats("USA", out var stats));
            Assert.Equal(3, stats.PlayCount);
            Assert.True(legacy.WorldPeaceAchieved);
            Assert.False(legacy.MailSubmitted);
        }
    }
}
