using System.Collections.Generic;
using System.Linq;
using Evdarel.Countries;
using Evdarel.Rockets.AreaOfEffect;
using Ralvevik.MVRP.Storage;
using Tests.Libraries;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>
    /// The superweapons not covered by the other jobs, each as the player fires it: a new match as USA with Tsar and the
    /// weapon, the cheat that finishes the research, the weapon's button (build), the same button (aim) and a tap on the
    /// target country, then its confirmation.
    /// </summary>
    [Collection(EngineCollection.NAME)]
    public sealed class SuperweaponJobsTests : HostRun
    {
        // The turbo cheat shortens every action; the solar laser's damage ticks need its real attack time.
        private static void Fire(int country, bool turbo = true)
        {
            Cheat("research");
            if (turbo) Cheat("turbo true");
            Play("click Game/_superweapon2Button/_button", turbo ? "wait 1" : "wait 61", "click Game/_superweapon2Button/_button",
                "wait 0.5", "tap " + country, "wait 0.4", "tap " + country);
        }

        private static List<AreaOfEffectType> WatchAreas()
        {
            var added = new List<AreaOfEffectType>();
            Game<IEntitiesStorage<IAreaOfEffect>>().Added += area => added.Add(area.Type);
            return added;
        }

        [Theory]
        [InlineData("DirtyBomb", "DirtyBomb of power 0 hits countries 3")]
        [InlineData("CobaltBomb", "CobaltBomb of power 0 hits countries 3")]
        [InlineData("StealthBomber", "StealthBomber of power 0 hits countries 3")]
        [InlineData("Damascus", "Damascus_CHILD of power 0 hits countries 3")]
        [InlineData("SemeyLauncher", "Semey_CHILD of power 0 hits countries 3")]
        [InlineData("Infiltrators", "USA claims country 3")]
        public void ASuperweaponFiredAtACountryReachesIt(string weapon, string hit)
        {
            NewMatch(weapon);
            Fire(3);
            Play("wait 30");
            Assert.Contains(_log, l => l.StartsWith(hit));
            Assert.DoesNotContain(_log, l => l.StartsWith("[Exception]"));
        }

        [Fact]
        public void TheSolarLaserSweepsPastItsTargetDamagingIt()
        {
            NewMatch("SolarLaser");
            var country = Game<IEntitiesStorage<ICountry>>().Entities.First(c => c.GraphId == 3);
            float hitPoints = country.HitPoints;
            Fire(3, turbo: false);
            // Setup (3 s), the flight to orbit above the target (about 22 s), then damage ticks while it sweeps on.
            Play("wait 30");
            Assert.True(country.HitPoints < hitPoints);
        }

        [Fact]
        public void KaliStormUnlockedByTheNewsletterLeavesAStormWhereItHits()
        {
            Play("wait 4", "click MainMenu/Newsletter", "type Newsletter/_nameText Ada", "type Newsletter/_surnameText Lovelace",
                "type Newsletter/_mailText ada@example.com", "click Newsletter/_warToggle", "click Newsletter/Submit", "wait 2");
            NewMatch("KaliStorm");
            var areas = WatchAreas();
            Fire(3);
            Play("wait 30");
            Assert.Contains(_log, l => l.StartsWith("KaliStorm of power 0 hits countries 3"));
            Assert.Contains(AreaOfEffectType.KaliStorm, areas);
        }

        [Fact]
        public void IronDomeUnlockedByAWinAgainstThreeRaisesADomeOverTheOwnCountry()
        {
            Play("wait 4", "click MainMenu/_startGameButton", "click SuperpowerSelectionWindow/_plusButton",
                "click SuperpowerSelectionWindow/_continueButton", "click SuperweaponSelectionWindow/Tsar",
                "click SuperweaponSelectionWindow/Trident", "click SuperweaponSelectionWindow/Ok", "wait 2", "click Tutorial/Back");
            Cheat("win");
            // Back in the menu, a tutorial slide tells of the unlocks.
            Play("wait 2", "click Ending/MainMenu", "wait 2", "click Tutorial/Back");
            NewMatch("IronDome");
            var areas = WatchAreas();
            Fire(0);
            Assert.Contains(AreaOfEffectType.IronDome, areas);
        }
    }
}
