/*
 * A match is started by loading Bootstrap and stepping the shared engine loop by hand, and each
 * test then works the GameScene container's services directly (expansion, building, launches,
 * first strikes, blocked countries, the ending) with no input lines. The constructor needs a fixed
 * order: set the data folder and seed, load Bootstrap, run 3 s so the main menu's context exists,
 * fill that menu's session config, start the game, run 1 s more, and only then take the GameScene
 * container and freeze the bots. Run is the only clock; Dispose resets the loop, restores the old
 * data path and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using Evdarel.Ability;
using Evdarel.Application;
using Evdarel.Bots;
using Evdarel.Countries;
using Evdarel.Game;
using Evdarel.Game.Session;
using Evdarel.Globe;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using Evdarel.UiImplementation.Windows;
using Host;
using Ralvevik.MVRP.Storage;
using Tests.Libraries;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;
using Scenes = Evdarel.Game.Scenes;

namespace Tests.Match
{
    /// <summary>
    /// A match started as the menu starts it (the local superpower, two superweapons, three opponents), played through
    /// the GameScene container the host installs. The bots are frozen unless a test lets them play.
    /// </summary>
    [Collection(EngineCollection.NAME)]
    public sealed class MatchTests : IDisposable
    {
        private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "match-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept so Dispose can put back whatever data path was set before, instead of leaving this
        /// test's deleted folder in the environment.
        /// </summary>
        private readonly string _oldDataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
        private readonly DiContainer _game;
        private readonly ISuperpower _player;

        public MatchTests()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", _dataPath);
            EngineLoop.Reset();
            // One seed makes the random opponents, and anything else drawn from the engine's
            // random numbers, the same in every run.
            UnityEngine.Random.InitState(1);
            Stage.RegisterAll();
            SceneManager.LoadScene(Scenes.Bootstrap);
            // First on the next line throws unless the MainMenu scene has loaded within these 3 s.
            Run(3f);
            var menu = UnityEngine.Object.FindObjectsOfType<SceneContext>().First(c => c.gameObject.scene.name == Scenes.MainMenu);
            var config = menu.Container.Resolve<ISingletonStorage<IGameSessionConfig>>().Value;
            config.SelectedSuperweapons = new[] { WeaponType.Tsar, WeaponType.StealthBomber };
            config.EnemiesCount = 3;
            // Runs after EnemiesCount is set to 3, so the opponents are picked for that count.
            config.SetRandomOpponents();
            Stage.Bootstrap.Container.Resolve<ApplicationController>().StartGame(config);
            Run(1f);
            _game = UnityEngine.Object.FindObjectsOfType<SceneContext>().First(c => c.gameObject.scene.name == Scenes.GameScene).Container;
            // Frozen bots keep silos, nations and rockets as each test sets them; only the ending
            // test unfreezes them.
            _game.Resolve<IBotOverrides>().Freeze = true;
            // First throws if no superpower in the match has the selected id.
            _player = Powers.First(p => p.StaticData.SuperpowerId == config.SelectedSuperpower);
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", _oldDataPath);
            Directory.Delete(_dataPath, true);
        }

        private System.Collections.Generic.IReadOnlyList<ISuperpower> Powers => _game.Resolve<IEntitiesStorage<ISuperpower>>().Entities;

        private T Get<T>() => _game.Resolve<T>();

        // Frames of 1/30 s; the player reads each tutorial slide and goes back to the match.
        private static void Run(float seconds)
        {
            // Takes about seconds × 30 frames, e.g. Run(0.5f) is about 15 steps; t is a float sum,
            // so the last frame can fall one either side.
            for (float t = 0; t < seconds; t += 1f / 30f)
            {
                EngineLoop.Step(1f / 30f);
                // Only visible tutorial windows are sent back, so hidden ones are not touched.
                foreach (var tutorial in UnityEngine.Object.FindObjectsOfType<TutorialWindow>().Where(w => w.Canvas.gameObject.activeInHierarchy))
                    tutorial.Back();
            }
        }

        [Fact]
        public void ANationExpandsIntoAFreeNeighbourAndItsPowerClaimsItAfterTheExpansionTime()
        {
            var globe = Get<IGlobeInfo>();
            // Pairs each player nation with its graph neighbours and takes the first country
            // ExpandCommand accepts.
            var (nation, country) = _player.Nations.SelectMany(n => globe.Graph[n.GraphId].Select(c => (n, c)))
                .First(p => p.n.ExpandCommand.CanExecute(p.c));
            Assert.True(Get<ISingletonStorage<IStateOfWar>>().Value.IsPeacePossible);

            nation.ExpandCommand.Execute(country);
            Assert.Equal(Evdarel.GameActions.GameActionType.Expand, nation.Activity.Type);
            Assert.False(Get<ISingletonStorage<IStateOfWar>>().Value.IsPeacePossible);
            // Not yet claimed after 14 s but claimed by 15.5 s, so the expansion time lies between
            // the two.
            Run(14f);
            Assert.Null(Get<INationsController>().GetNationByCountryId(country));

            Run(1.5f);
            var claimed = Get<INationsController>().GetNationByCountryId(country);
            Assert.Equal(_player.StaticData.SuperpowerId, claimed.Owner);
            Assert.Contains(claimed, _player.Nations);
            // The action ended, so the nation is idle again.
            Assert.Null(nation.Activity);
        }

        [Fact]
        public void ABuiltRocketJoinsTheSiloAfterItsBuildTime()
        {
            var nation = _player.Nations.First(n => n.BuildCommand.CanExecute(WeaponType.Cruise));
            var cruise = nation.Silos.GetRockets(WeaponType.Cruise);
            int ready = cruise.ReadyCount;

            nation.BuildCommand.Execute(WeaponType.Cruise);
            Assert.Equal(1, cruise.ConstructionCount);
            // Not ready at 5.8 s but ready by 6.3 s, so the build time lies between them.
            Run(5.8f);
            Assert.Equal(ready, cruise.ReadyCount);

            Run(0.5f);
            Assert.Equal(0, cruise.ConstructionCount);
            Assert.Equal(ready + 1, cruise.ReadyCount);
            Assert.Null(nation.Activity);
        }

        [Fact]
        public void ALaunchedRocketHitsItsTargetAndDamagesTheCountry()
        {
            var target = Powers.First(p => p != _player).Nations[0].Country;
            var nation = _player.Nations[0];
            // Adds one ready ICBM so the launch has a rocket to take.
            nation.Silos.GetRockets(WeaponType.ICBM).ModifyReadyCount(1);
            var icbm = Get<IOffendersRepository>().GetOffenderData(WeaponType.ICBM);
            float hitPoints = target.HitPoints;

            Get<IOffensiveRocketsController>().Launch(_player, nation, target.Position, icbm);
            // With the bots frozen, the launched rocket is the only offender.
            var rocket = Assert.Single(Get<IEntitiesStorage<IOffender>>().Entities);
            // Saved and loaded again, the rocket keeps the state its action ends with when it crashes.
            int index = 0;
            // Rebuilds the rocket from a patch with every mask bit set, reading from index 0,
            // under a new id.
            var loaded = Get<OffenderFactory>().Create(99, rocket.GetPatchByMask(ulong.MaxValue, null), ref index, null);
            Assert.Equal(Evdarel.GameActions.GameActionState.Completed, loaded.CrashState);
            Assert.Equal(Evdarel.GameActions.GameActionType.Attack, nation.Activity.Type);
            // Runs past the first delivery time by a 0.5 s margin.
            Run(icbm.DeliveryTime[0] + 0.5f);

            Assert.Empty(Get<IEntitiesStorage<IOffender>>().Entities);
            Assert.True(target.HitPoints < hitPoints);
            Assert.Contains(Get<ISingletonStorage<IOffendersHitHistory>>().Value.HitHistory, h => h.Point == target.Position);
        }

        [Fact]
        public void AFirstStrikeFiresFromEveryNationAtOnce()
        {
            var rockets = Get<IOffensiveRocketsController>();
            var struck = new System.Collections.Generic.List<ISuperpower>();
            ((IFirstStrikeNotifier)rockets).FirstStrikeLaunched += struck.Add;
            foreach (var nation in _player.Nations)
                nation.Silos.GetRockets(WeaponType.ICBM).ModifyReadyCount(1);
            // The enemy nation farthest from the player's, beyond every ICBM's minimum range.
            var globe = Get<IGlobeInfo>();
            // The target is the enemy nation whose smallest angle to any player nation is largest.
            var target = Powers.Where(p => p != _player).SelectMany(p => p.Nations).Select(n => n.Country.Position)
                .OrderByDescending(at => _player.Nations.Min(n => globe.GetAngleBetweenPoints(n.Country.Position, at))).First();

            var attacks = new AttackCollection();
            rockets.GetFirstStrikeOnTargetNonAlloc(_player, target, attacks);
            // Both id lists are sorted, so the order of the attacks does not matter.
            Assert.Equal(_player.Nations.Select(n => n.Id).OrderBy(id => id), attacks.Attacks.Select(a => a.Attacker.Id).OrderBy(id => id));
            rockets.PerformFirstStrike(attacks);

            Assert.Equal(_player.Nations.Count, Get<IEntitiesStorage<IOffender>>().Entities.Count);
            Assert.Same(_player, Assert.Single(struck));
            // The announcements that follow finish on the frames after.
            Run(0.5f);
        }

        [Fact]
        public void FirstStrikeReadinessFallsWhenANationWithReadyRocketsIsLost()
        {
            var progress = Get<FirstStrikeLoadProgress.Factory>().Create(_player);
            foreach (var silo in _player.Nations.SelectMany(n => n.Silos.SiloArray))
                silo.ModifyReadyCount(-silo.ReadyCount);
            var lost = _player.Nations.First(n => !n.IsCapital());
            lost.Silos.GetRockets(WeaponType.ICBM).ModifyReadyCount(1);
            _player.Nations.First(n => n.IsCapital()).Silos.GetRockets(WeaponType.ICBM).ModifyReadyCount(1);
            float ready = progress.Progress;

            Get<ICountryController>().BlockPermanently(lost.Country.GraphId);
            Run(0.2f);
            Assert.DoesNotContain(lost, _player.Nations);
            // One of the two nations holding a ready rocket is gone, so half the readiness is
            // expected to remain.
            Assert.Equal(ready / 2, progress.Progress);
        }

        [Fact]
        public void AStunnedCountryThatFallsCanStillBeBlocked()
        {
            var country = Powers.First(p => p != _player).Nations[0].Country;
            var countries = Get<ICountryController>();
            // The country is stunned and then marked destroyed before it is blocked, which is the
            // case under test.
            countries.StunCountry(country.GraphId, 30f);
            country.State = CountryState.Destroyed;
            Run(0.2f);

            countries.BlockPermanently(country.GraphId);
            // Blocking a country in this state is expected to leave it in DirtyBomb.
            Assert.Equal(CountryState.DirtyBomb, country.State);
        }

        [Fact]
        public void TheMatchEndsWithTheEndingWindowWhenTheLastOpponentFalls()
        {
            // The bots play again in this test.
            _game.Resolve<IBotOverrides>().Freeze = false;
            var opponents = Powers.Where(p => p != _player).ToList();
            // Every opponent but the last falls first, and the ending must not open yet.
            foreach (var power in opponents.Take(opponents.Count - 1))
                power.IsAlive = false;
            Run(0.5f);
            Assert.DoesNotContain("Ending", Program.OpenWindows().Select(w => w.Id));

            opponents.Last().IsAlive = false;
            Run(0.5f);
            Assert.Contains("Ending", Program.OpenWindows().Select(w => w.Id));
        }
    }
}
