using System;
using System.IO;
using System.Linq;
using Evdarel.Diplomacy;
using Host;
using Mailchimp;
using Ralvevik.MVRP.Storage;
using Tests.Libraries;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Jobs
{
    /// <summary>
    /// The diplomacy window's jobs in a match as USA, run as the host runs them: pick a power, negotiate (talks over
    /// time, then a pact), leave the pact, abort talks, close the window.
    /// </summary>
    [Collection(EngineCollection.NAME)]
    public sealed class DiplomacyJobsTests : HostRun
    {
        public DiplomacyJobsTests()
        {
            NewMatch("HypersonicMissile");
        }

        private static T Singleton<T>() where T : class, Ralvevik.MVRP.Model.IModel => UnityEngine.Object.FindObjectsOfType<SceneContext>()
            .First(c => c.gameObject.scene.name == Evdarel.Game.Scenes.GameScene).Container.Resolve<ISingletonStorage<T>>().Value;

        private static IWorldDiplomacy World() => Singleton<IWorldDiplomacy>();

        // The local power (USA, id 0) in talks, in a pact.
        private static bool InTalks() => World().TalksInProgress.Any(t => t.ParticipatingSuperpowers.Any(p => p.StaticData.SuperpowerId == 0));
        private static bool InPact() => World().Treaties.Any(t => t.IsMember(0));

        private static string Negotiate() => Play("click Game/_diplomacyButton", "wait 0.3", "click Diplomacy/_remotePlayerButtons0/_powerButton", "click Diplomacy/_actionButton", "wait 1");

        [Fact]
        public void TheWindowListsThePowersAndWaitsForAPick()
        {
            var screen = Play("click Game/_diplomacyButton", "wait 0.3");
            Assert.Contains("_localPlayerPowerButton/_powerName=\"USA\"", screen);
            Assert.Contains("_remotePlayerButtons0/_powerName=", screen);
            Assert.Contains("_actionButton(off)", screen);
        }

        [Fact]
        public void NegotiatingRunsTalksThenFormsAPact()
        {
            Assert.Contains("_negotiations/_abortButton", Negotiate());
            Assert.True(InTalks());
            Assert.Contains("_actionText=\"Leave the pact\"", Play("wait 10"));
            Assert.False(InTalks());
            Assert.True(InPact());
        }

        [Fact]
        public void LeavingThePactEndsIt()
        {
            Negotiate();
            Play("wait 10");
            var screen = Play("click Diplomacy/_actionButton", "wait 0.5");
            Assert.Contains("_actionText=\"Negotiate a pact\"", screen);
            Assert.Contains("_header=\"Talks cancelled\"", screen);
            Assert.False(InPact());
        }

        [Fact]
        public void AbortingStopsTheTalks()
        {
            Negotiate();
            var screen = Play("click Diplomacy/_negotiations/_abortButton", "wait 0.5");
            Assert.DoesNotContain("_abortButton", screen);
            Assert.False(InTalks());
            Play("wait 10");
            Assert.False(InPact());
        }

        [Fact]
        public void BackClosesTheWindowAndAbortsTheTalks()
        {
            Negotiate();
            var screen = Play("click Diplomacy/Back", "wait 0.5");
            Assert.DoesNotContain("[Diplomacy]", screen);
            Assert.Contains("[Game] GameWindow", screen);
            Assert.False(InTalks());
        }

        // The game window's summary: a pact's two dots in its colour (Russia's, its first member's) with the dash between
        // them lit, the power in no treaty white; a dead power's dot grey (the last).
        [Fact]
        public void TheSummaryShowsThePactAndTheDead()
        {
            Negotiate();
            Assert.Contains("dots: _dotPrefab=E63333FF, _dashPrefab=E63333FF, _dotPrefab=E63333FF, _dashPrefab=00000000, _dotPrefab=FFFFFFFF",
                Play("wait 10", "click Diplomacy/Back", "wait 0.3"));
            Assert.Contains("dots: _dotPrefab=FFFFFFFF, _dashPrefab=00000000, _dotPrefab=FFFFFFFF, _dashPrefab=00000000, _dotPrefab=808080FF", Cheat("kill Russia"));
        }

        // Scan: research 09_TN_7, then 09_TN_8 (TacticalHighlight), then the game window's scan button.
        [Fact]
        public void ScanRevealsForItsTimeAfterItsResearch()
        {
            foreach (var name in new[] { "09_TN_7", "09_TN_8" })
                Play("tap 0", "wait 0.5", "click Radial/Research", "wait 0.3", "click Tutorial/Back", "click Research/" + name, "click Research/Start", "wait 21");
            Assert.Contains("_tacticalHighlightButton/_description=\"Ready\"", Program.Screen());
            Assert.Contains("_tacticalHighlightButton/_description=\"Cooling down\"", Play("click Game/_tacticalHighlightButton/_button", "wait 0.5"));
            Assert.True(Singleton<Evdarel.Game.Session.IGameSession>().IsScanning);
        }

        // First strike: two Cruise rockets built make the arsenal big enough; tap a target, then confirm after 1 s.
        [Fact]
        public void FirstStrikeLaunchesFromEveryNation()
        {
            foreach (var country in new[] { "0", "1" })
                Play("tap " + country, "wait 0.5", "click Radial/BuildCruise", "wait 0.3", "click Tutorial/Back");
            Assert.Contains("_firstStrikeButton/_description=\"Ready\"", Play("wait 15"));
            var screen = Play("click Game/_firstStrikeButton/_button", "wait 0.3", "tap 3", "wait 1.1", "tap 3", "wait 0.3");
            Assert.Contains("_firstStrikeButton/_description=\"Cooling down\"", screen);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<SceneContext>().First(c => c.gameObject.scene.name == Evdarel.Game.Scenes.GameScene)
                .Container.Resolve<IEntitiesStorage<Evdarel.Rockets.Offenders.IOffender>>().Entities, o => o.OwnerId == 0);
        }
    }
}
