using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Evdarel.Globe;
using Evdarel.Rockets.Offenders;
using Evdarel.SceneSystem;
using Host;
using Mailchimp;
using Ralvevik.MVRP.Storage;
using Tests.Libraries;
using UnityEngine;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>
    /// The player's jobs inside a match, run as the host runs them: a match started from the menu, then input lines
    /// through the game's windows and hotkeys, read back from the screen, the log and the saved files.
    /// </summary>
    [Collection(EngineCollection.NAME)]
    public sealed class MatchFlowTests : HostRun
    {
        // The player builds a silo (peace ends), fast-forwards and closes the tutorial slides as they come.
        private static string WholeMatch()
        {
            NewMatch("Trident");
            Play("tap 0", "key C", "wait 1", "click Tutorial/Back", "key Space");
            var screen = "";
            for (int i = 0; i < 150 && !screen.Contains("[Ending]"); i++) screen = Play("wait 10", "click Tutorial/Back");
            return screen;
        }

        [Fact]
        public void AMatchFromTheMenuRunsWithItsBotsUntilTheEndingOpens()
        {
            var screen = WholeMatch();
            Assert.Contains("[Ending] GameEndingWindow", screen);
            Assert.True(Count("Nation 0 (owner: 0) built 1 Cruise") > 0);
            foreach (var action in new[] { "claims country", "built", "researches", "negotiates", "hits countries" })
                Assert.True(Count(action) > 0, action);
            Assert.Equal(0, Count("[Exception]"));
        }

        [Fact]
        public void TheEndingLeadsToTheMenuWithTheFirstMatchAchievementUnlocked()
        {
            Assert.Contains("[Ending]", WholeMatch());
            Assert.Contains("_unlockText=\"11% unlocked\"", Play("click Ending/MainMenu", "wait 2"));
            Assert.Contains("\"GamesPlayed\":\"1\"", File.ReadAllText(Path.Combine(_dataPath, "Progression.fs")));
        }

        [Fact]
        public void TheMatchCameraLooksAtThePlayersSuperpower()
        {
            Play("wait 4", "click MainMenu/_startGameButton", "click SuperpowerSelectionWindow/Next", "wait 1",
                "click SuperpowerSelectionWindow/_continueButton", "click SuperweaponSelectionWindow/Tsar",
                "click SuperweaponSelectionWindow/Trident", "click SuperweaponSelectionWindow/Ok", "wait 2", "click Tutorial/Back");
            // China (6) lies on Russia's side of the globe, away from the Americas: the camera turned to it.
            Play("tap 4", "wait 0.5", "click Radial/Attack", "tap 6", "wait 0.4", "tap 6", "wait 0.3");
            var china = UnityEngine.Object.FindObjectOfType<GlobeInfo>().Tiles[6].Transform.position;
            Assert.Contains(Game<IEntitiesStorage<IOffender>>().Entities, o => o.OwnerId == 1 && Vector3.Distance(o.Destination, china) < 1f);
        }

        [Fact]
        public void PauseResumesAndFastForwardToggles()
        {
            NewMatch("Trident");
            Assert.StartsWith("[Pause] GamePauseWindow", Play("key Escape"));
            Assert.StartsWith("[Game] GameWindow", Play("click Pause/Resume", "wait 1"));
            Assert.Contains("_fastForwardToggle[x]", Play("key Space"));
            Assert.Contains("_fastForwardToggle[ ]", Play("click Game/_fastForwardToggle"));
        }

        [Fact]
        public void RestartReloadsTheMatchWithNewBots()
        {
            NewMatch("Trident");
            int bots = Count("Bot ");
            Assert.Contains("_mainText=\"Restart the game?\"", Play("key Escape", "click Pause/Restart"));
            Assert.StartsWith("[Game] GameWindow", Play("click Confirmation/Option1", "wait 2"));
            Assert.Equal(2 * bots, Count("Bot "));
            // Each start of the match is reported to analytics as a start, with the superpower's token.
            Assert.Equal(2, Count("[Adjust] event ev-gamestart-usa"));
        }

        [Fact]
        public void SaveAndQuitToTheMenuThenContinueTheSavedMatch()
        {
            NewMatch("Trident");
            var unloads = new SceneUnloads();
            Stage.Bootstrap.Container.Resolve<ISceneLoadingFacade>().SubscribeToSceneEvents(Evdarel.Game.Scenes.GameScene, unloads);
            Play("wait 5", "key Escape", "click Pause/Exit");
            var menu = Play("click Confirmation/Option1", "wait 2");
            Assert.Contains("[MainMenu]", menu);
            Assert.Equal(1, unloads.Count);
            Assert.Contains("_continueButton", menu);
            Assert.True(File.Exists(Path.Combine(_dataPath, "GameSave.fs")));
            Assert.StartsWith("[Game] GameWindow", Play("click Tutorial/Back", "click MainMenu/_continueButton", "wait 2"));
            // The resumed match runs on: its bots research again.
            int research = Count("researches");
            Play("key Space", "wait 30");
            Assert.True(Count("researches") > research);
        }

        private sealed class SceneUnloads : ISceneEventsReceiver
        {
            public int Count;
            public void OnSceneLoaded(string name) { }
            public void OnSceneUnloaded(string name) => Count++;
        }
    }
}
