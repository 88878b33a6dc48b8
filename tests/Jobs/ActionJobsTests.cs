/*
 * Each test gets a new host run from the base class and then a match as USA with the tutorial left
 * open, so steps that meet a tutorial slide click Tutorial/Back themselves. Play feeds input lines
 * in order and returns the screen text after the last one. Game resolves services from the
 * GameScene's container, and the tests use it to check nation activity, the selection, offenders
 * and research jobs. Some tests assert on the screen text, some on scene state, and some on both.
 */
using System;
using System.IO;
using System.Linq;
using Evdarel.Game.Session;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Research;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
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
    /// The player's jobs inside a match (USA against three bots), run as the host runs them: input lines through the
    /// game's own windows, radial menu, hotkeys and taps, read back from the screen and the GameScene's state.
    /// </summary>
    [Collection(EngineCollection.NAME)]
    public sealed class ActionJobsTests : HostRun
    {
        public ActionJobsTests()
        {
            // Passing false keeps the tutorial slide up after the match starts. The first step
            // that opens a window in each test is therefore followed by a click on Tutorial/Back.
            NewMatch("HypersonicMissile", closeTutorial: false);
        }

        /// <summary>
        /// The nation is looked up again on every call, so an assertion made after more input sees
        /// that nation's current Activity and Owner.
        /// </summary>
        private static INation Nation(int country) => Game<INationsController>().GetNationByCountryId(country);

        // Selecting nations and the radial menu

        [Fact]
        public void TappingAnOwnCountryOpensTheRadialWithItsActions()
        {
            Assert.Contains("[Radial] act: Attack, Expand, BuildCruise", Play("tap 0", "wait 0.5"));
        }

        [Fact]
        public void ExpandIntoAFreeNeighbour()
        {
            // Expand needs a target, so after the tutorial slide is closed, tapping country 2
            // picks the free neighbour.
            Play("tap 0", "wait 0.5", "click Radial/Expand", "wait 0.3", "click Tutorial/Back", "tap 2", "wait 0.5");
            Assert.Equal(GameActionType.Expand, Nation(0).Activity?.Type);
            // After 16 seconds the expansion has finished: the activity is cleared and country 2
            // has taken nation 0's owner.
            Play("wait 16");
            Assert.Null(Nation(0).Activity);
            // The null-conditional turns a missing nation 2 into a null owner, which then fails
            // the comparison instead of throwing.
            Assert.Equal(Nation(0).Owner, Nation(2)?.Owner);
        }

        private static IGameSession Session() => Game<ISingletonStorage<IGameSession>>().Value;

        [Fact]
        public void WhileTheRadialIsOpenATapOnAnotherOwnCountryMovesTheSelection()
        {
            Play("tap 1", "wait 0.5", "tap 0", "wait 0.5");
            // xUnit compares the two sequences element by element, so only nation 0 may remain
            // selected, and nation 1 must have been dropped.
            Assert.Equal(new[] { Nation(0) }, Session().SelectedNations);
        }

        [Fact]
        public void ACountryTappedWithShiftHeldJoinsTheSelection()
        {
            Play("tap 0", "wait 0.5", "hold LeftShift", "tap 1", "release LeftShift", "wait 0.5");
            // The order matters here: the nation tapped first comes first in the selection.
            Assert.Equal(new[] { Nation(0), Nation(1) }, Session().SelectedNations);
        }

        // Silo rockets

        [Fact]
        public void BuildCruiseStartsAConstruction()
        {
            Play("tap 0", "wait 0.5", "click Radial/BuildCruise", "wait 0.2");
            Assert.Equal(GameActionType.Construct, Nation(0).Activity?.Type);
        }

        [Fact]
        public void DeconstructDismantlesASiloRocket()
        {
            Play("tap 0", "wait 0.5", "click Radial/Deconstruct", "wait 0.2");
            Assert.Equal(GameActionType.Deconstruct, Nation(0).Activity?.Type);
        }

        // Attack and defence

        [Fact]
        public void AttackLaunchesAtTheHeldTarget()
        {
            // Country 3 is tapped twice with a pause between. Only then is the attack under way
            // and an offender added to the storage.
            Play("tap 0", "wait 0.5", "click Radial/Attack", "wait 0.3", "click Tutorial/Back", "tap 3", "wait 0.4", "tap 3", "wait 0.3");
            Assert.Equal(GameActionType.Attack, Nation(0).Activity?.Type);
            Assert.NotEmpty(Game<IEntitiesStorage<IOffender>>().Entities);
        }

        // Research

        [Fact]
        public void TheResearchWindowStartsAResearch()
        {
            Assert.Contains("[Research] ResearchWindow", Play("tap 0", "wait 0.5", "click Radial/Research", "wait 0.3"));
            var screen = Play("click Research/09_TN_1", "click Research/Start", "wait 0.3");
            // The Research tag is gone from the screen once Start is clicked, so the window has
            // closed.
            Assert.DoesNotContain("[Research]", screen);
            Assert.Contains(Game<IEntitiesStorage<IResearchJob>>().Entities, j => j.ResearchName == "09_TN_1");
        }

        [Fact]
        public void AResearchForTheSelectionLeavesANationThatTurnedBusyAtItsWork()
        {
            Play("tap 0", "wait 0.5", "hold LeftShift", "tap 1", "release LeftShift", "wait 0.5");
            // Nation 1 is given a Cruise build directly, after it was selected but before the
            // research starts. The research then runs on nation 0 alone, and nation 1 stays on its
            // construction.
            Nation(1).BuildCommand.Execute(WeaponType.Cruise);
            Play("click Radial/Research", "wait 0.3", "click Tutorial/Back", "click Research/09_TN_1", "click Research/Start", "wait 0.3");
            Assert.Equal(GameActionType.Research, Nation(0).Activity?.Type);
            Assert.Equal(GameActionType.Construct, Nation(1).Activity?.Type);
        }

        [Fact]
        public void TheResearchWindowsBackReturnsToTheRadial()
        {
            Play("tap 0", "wait 0.5", "click Radial/Research", "wait 0.3", "click Tutorial/Back");
            // Back in the research window returns to the radial, so the radial's action list shows
            // again.
            Assert.Contains("[Radial] act:", Play("click Research/Back", "wait 0.5"));
        }

        /// <summary>
        /// The 21-second wait lets the research run long enough for the superweapon tests to find
        /// their button at "Ready to build".
        /// </summary>
        private static void Research(string name) => Play("tap 0", "wait 0.5", "click Radial/Research", "wait 0.3",
            "click Tutorial/Back", "click Research/" + name, "click Research/Start", "wait 21");

        // Superweapons

        [Fact]
        public void TheTsarIsResearchedBuiltAndFiredAtAHeldTarget()
        {
            Research("SUPERWEAPON_1");
            Assert.Contains("_superweapon1Button/_description=\"Ready to build\"", Program.Screen());
            // The first click starts the build, and after 61 seconds the button reads "Ready".
            Assert.Contains("_superweapon1Button/_description=\"Ready\"", Play("click Game/_superweapon1Button/_button", "wait 61"));
            // The second click arms the weapon, and two taps on country 3 fire it. The check then
            // looks for a Tsar among the offenders.
            Play("click Game/_superweapon1Button/_button", "wait 0.3", "tap 3", "wait 0.4", "tap 3", "wait 0.3");
            Assert.Contains(Game<IEntitiesStorage<IOffender>>().Entities, o => o.OffenderData.Type == WeaponType.Tsar);
        }

        [Fact]
        public void TheHypersonicMissileIsResearchedBuiltAndFired()
        {
            Research("SUPERWEAPON_1");
            Research("SUPERWEAPON_2");
            // The same build, wait and fire steps are used here for the second superweapon button.
            Play("click Game/_superweapon2Button/_button", "wait 61", "click Game/_superweapon2Button/_button", "wait 0.3", "tap 3", "wait 0.4", "tap 3", "wait 0.3");
            Assert.Contains(Game<IEntitiesStorage<IOffender>>().Entities, o => o.OffenderData.Type == WeaponType.HypersonicMissile);
        }

        // Diplomacy

        [Fact]
        public void TheDiplomacyButtonOpensTheDiplomacyWindow()
        {
            Assert.Contains("[Diplomacy] DiplomacyWindow", Play("click Game/_diplomacyButton", "wait 0.3"));
        }
    }
}
