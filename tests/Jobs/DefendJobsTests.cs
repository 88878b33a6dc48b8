using System.Linq;
using Evdarel.Rockets.Defenders;
using Ralvevik.MVRP.Storage;
using Tests.Libraries;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>
    /// Defence against a bot's rockets: the player's first act (a Cruise silo) ends the peace, Russia launches an IRBM at
    /// Canada (1) after 17 s (0.8 of its flight at 21 s); Canada holds the defender that reaches it.
    /// </summary>
    [Collection(EngineCollection.NAME)]
    public sealed class DefendJobsTests : HostRun
    {
        public DefendJobsTests()
        {
            NewMatch("HypersonicMissile");
        }

        private static int Defenders() => Game<IEntitiesStorage<IDefender>>().Entities.Count(d => d.Action.Owner == 0);

        // The screens seen on the way, one a second.
        private static string War(int seconds, string cheat = null)
        {
            Play("tap 0", "wait 0.5", "key C", "wait 1", "click Tutorial/Back", "key Space");
            if (cheat != null) Cheat(cheat);
            var screens = "";
            for (var t = 0; t < seconds; t++) screens += Play("wait 1", "click Tutorial/Back");
            return screens;
        }

        [Fact]
        public void QuickDefendInterceptsAnIncomingRocket()
        {
            War(21);
            Assert.Equal(0, Defenders());
            Assert.Contains("[Radial] act: Attack, BuildCruise, BuildIRBM, Deconstruct, Defend, Research", Play("tap 1", "wait 0.5"));
            Play("click Radial/Defend", "wait 0.3");
            Assert.Equal(1, Defenders());
        }

        [Fact]
        public void ManualDefendInterceptsTheTappedRocket()
        {
            War(21);
            Play("tap 1", "wait 0.5", "click Radial/Attack", "click Tutorial/Back", "tap rocket", "wait 0.3");
            Assert.Equal(1, Defenders());
        }

        [Fact]
        public void AutoDefenceWarnsAndInterceptsWithoutInput()
        {
            var screens = War(22, "research");
            Assert.Contains("_regularAnnouncement/_header=\"Warning\", _regularAnnouncement/_content=\"A rocket is about to hit!\"", screens);
            Assert.Equal(1, Defenders());
        }
    }
}
