/*
 * Exercises game models against their real collaborators: the radial menu's action choice, rocket
 * hits on cities and their views, analytics consent and handlers, achievement lists and platform
 * reports, composite game actions, and persistent data across restarts. Most tests build a
 * container (MatchRig.Build or a bare DiContainer), bind what they need, then resolve and drive
 * the objects under test. Assertions compare against exact expected sequences, so both order and
 * content matter. The shared collection keeps these tests from running in parallel with others
 * that use the same engine state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Evdarel.Achievements;
using Evdarel.Achievements.Platform;
using Evdarel.Achievements.Unlocks;
using Evdarel.Analytics;
using Evdarel.Analytics.API;
using Evdarel.Cities;
using Evdarel.Cities.Generated;
using Evdarel.Constructions;
using Evdarel.Data;
using Evdarel.Data.PersistentData;
using Evdarel.Data.PersistentData.Converters;
using Evdarel.Data.PersistentData.IO;
using Evdarel.Data.PersistentData.Managers;
using Evdarel.Easings;
using Evdarel.Game.Session;
using Evdarel.GameActions;
using Evdarel.GlobeInput;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using Evdarel.Superweapons;
using Evdarel.Tutorial;
using Evdarel.UiImplementation.Windows;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Tests.Libraries;
using Tests.Ui;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Game
{
    [Collection(EngineCollection.NAME)]
    public class ModelTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the engine loop is reset before every test
        /// and no frame state leaks between them.
        /// </summary>
        public ModelTests() => EngineLoop.Reset();

        [Fact]
        public void TheRadialOffersWhatAnySelectedNationCanDoNow()
        {
            // armed gets one ready cruise rocket and a deconstruct command. busy already has a
            // Research activity, so the two nations differ in what they can start.
            var armed = new NationModel(1, null, new NationSilos(), 0);
            armed.Silos.GetRockets(WeaponType.Cruise).ModifyReadyCount(1);
            armed.DeconstructCommand = new DeconstructCommand(new Idle(), armed);
            var busy = new NationModel(2, null, new NationSilos(), 0) { Activity = new GameActionModel(3, 0, 1f, GameActionType.Research, null, false) };
            var session = new GameSessionModel(1);
            session.SelectedNations.Add(armed);
            session.SelectedNations.Add(busy);

            // Both sides are sorted before comparing, so the order in which GetAvailableActions
            // adds options does not matter.
            var actions = new HashSet<string>();
            session.GetAvailableActions(actions);
            Assert.Equal(new[] { RadialUIOption.Deconstruct, RadialUIOption.Research }.OrderBy(a => a), actions.OrderBy(a => a));

            // Once armed shares busy's activity, neither selected nation offers anything, and the
            // set must come back empty.
            armed.Activity = busy.Activity;
            actions.Clear();
            session.GetAvailableActions(actions);
            Assert.Empty(actions);
        }

        [Fact]
        public void ARocketDestroysTheCitiesWithinItsImpactRadiusAndTheirViewsShowIt()
        {
            var container = MatchRig.Build();
            var cruise = container.Resolve<IOffendersRepository>().GetOffenderData(WeaponType.Cruise);
            // ImpactRadius is used as an angle in radians and converted to degrees for
            // Quaternion.Euler.
            var radius = cruise.ImpactRadius * Mathf.Rad2Deg;
            // Two cities sit at 5 units from the origin, rotated about y by 0.9 and 1.1 times the
            // radius. For a 10 degree radius they would be at 9 and 11 degrees: one inside, one
            // outside.
            var views = new[] { 0.9f, 1.1f }.Select(f =>
            {
                var view = new GameObject("city").AddComponent<CityView>();
                view.transform.position = Quaternion.Euler(0, radius * f, 0) * Vector3.forward * 5;
                // Each view gets child objects named _standing and _destroyed. The assertions
                // below find them by name to check which one is shown.
                foreach (var part in new[] { "_standing", "_destroyed" })
                    UiRig.Set(view, part, new GameObject(part) { transform = { parent = view.transform } });
                return view;
            }).ToList();
            var citiesData = new GameObject("cities").AddComponent<CitiesData>();
            UiRig.Set(citiesData, "_cities", views.Select(v => new CityData { View = v, Population = 1 }).ToList());
            container.BindInstance(citiesData);
            CityInstallerBase.Install(container);
            container.Bind<CitiesController>().AsSingle();
            // Model indices 0 and 1 follow the order of the _cities list, so near pairs with
            // views[0] (the 0.9 factor) and far with views[1].
            var (near, far) = (container.Resolve<IModelFactory<ICity, int>>().Create(0), container.Resolve<IModelFactory<ICity, int>>().Create(1));
            var offender = container.Instantiate<OffenderModel>(new object[]
            {
                7, 1f, new OffenderInitializationData(Vector3.back, Vector3.forward, Easing.CreateEmpty(), null, 1, cruise, 0,
                    GameActionState.Completed, new Dictionary<int, int>())
            });

            // The hit lands on the unrotated point forward*5, so each city's angular distance from
            // it is exactly its rotation.
            container.Resolve<CitiesController>().OnRocketHit(offender, Vector3.forward * 5);

            Assert.True(near.IsDestroyed);
            Assert.False(far.IsDestroyed);
            Assert.True(views[0].transform.Find("_destroyed").gameObject.activeSelf);
            Assert.False(views[0].transform.Find("_standing").gameObject.activeSelf);
            Assert.True(views[1].transform.Find("_standing").gameObject.activeSelf);
        }

        [Fact]
        public void AnalyticsEventsReachEveryHandlerAndTheOptionsConsentStartsAndStopsTheirSessions()
        {
            var options = new PlayerPrefsOptionsContainer();
            var consent = options.AnalyticsActive;
            var adjust = new List<string>();
            // Adjust's output is observed only through the log, by catching messages that start
            // with its event prefix.
            Application.LogCallback log = (message, _, _) => { if (message.StartsWith("[Adjust] event")) adjust.Add(message); };
            Application.logMessageReceived += log;
            try
            {
                // Consent is switched off before the installer runs, so the recorded log opens
                // with the opt-out and stop.
                options.AnalyticsActive = false;
                var recorder = new Recorder();
                var container = new DiContainer();
                container.Bind<IOptionsContainer>().FromInstance(options);
                container.Bind<IAnalyticsHandler>().FromInstance(recorder);
                var tokens = ScriptableObject.CreateInstance<Evdarel.Analytics.AdjustAnalytics.AdjustTokenData>();
                JsonUtility.FromJsonOverwrite("{\"_appToken\":\"app\",\"_tokens\":[{\"EventID\":5,\"Token\":{\"_eventToken\":\"research\"}}," +
                    "{\"EventID\":1,\"Token\":{\"_eventToken\":\"end\",\"_superpowerTokens\":[\"a\",\"b\",\"end-china\"]}}]}", tokens);
                // The token asset maps Research to "research" and MatchEnd to "end" with one token
                // per superpower. The "end-china" token is the third in its list and is expected
                // for SelectedSuperpower 2.
                UiRig.Install<AnalyticsInstaller>(container, ("_adjustTokenData", tokens));

                var analytics = container.Resolve<AnalyticsManager>();
                analytics.TriggerEvent(AnalyticsEventID.Research);
                analytics.SetAnalyticsActive(true);
                analytics.TriggerEvent(AnalyticsEventID.Research);
                var description = new GameSessionDescription(new GameSessionConfigModel(1, 1, new List<WeaponType>(), new List<int>())) { SelectedSuperpower = 2 };
                analytics.TriggerGameOverEvent(default, description);
                analytics.SetAnalyticsActive(false);
                analytics.TriggerEvent(AnalyticsEventID.Research);

                // Every toggle is logged as an optOut flag followed by start or stop. The recorder
                // still receives Research while consent is off, so only the session state, not
                // event delivery, follows consent.
                Assert.Equal(new[] { "optOut:True", "stop", "Research", "optOut:False", "start", "Research", "MatchEnd:2", "optOut:True", "stop", "Research" }, recorder.Log);
                // Adjust gets the events of its active session only, a game's with its superpower's token.
                Assert.Equal(new[] { "[Adjust] event research", "[Adjust] event end", "[Adjust] event end-china" }, adjust);
            }
            finally
            {
                Application.logMessageReceived -= log;
                // The options are backed by PlayerPrefs, so the value read before the test is
                // restored even if an assertion fails.
                options.AnalyticsActive = consent;
            }
        }

        /// <summary>
        /// Builds one achievement description as JSON. Doubled braces in the interpolated strings
        /// become literal braces, and the localization term is the platform ID itself, which the
        /// list test reads back.
        /// </summary>
        private static string Entry(string id, int category, int type, int index) => $"{{\"PlatformID\":\"{id}\",\"Category\":{category}," +
            $"\"Index\":{{\"Type\":{type},\"DataIndex\":{index}}},\"Localizations\":{{\"AchievementScreenKey\":{{\"mTerm\":\"{id}\"}}}}}}";

        // A database in the design asset's form: play any match, win as USA, beat 3 opponents, world peace, hidden message.
        private static readonly string Database = "{\"_descriptions\":[" + string.Join(",", Entry("FIRST", 2, 0, 0), Entry("WIN_USA", 3, 0, 1),
            Entry("BEAT_3", 2, 1, 0), Entry("PEACE", 2, 6, 0), Entry("MESSAGE", 2, 5, 0)) + "],\"_winAchievements\":[" +
            "{\"SuperpowerName\":\"Any\",\"Number\":1},{\"SuperpowerName\":\"USA\",\"ShouldWin\":true,\"Number\":1}]," +
            "\"_winAgainstAchievements\":[3],\"_categories\":[{\"Category\":2,\"Localization\":{\"mTerm\":\"Special\"}}," +
            "{\"Category\":3,\"Localization\":{\"mTerm\":\"PlayAs\"}}]}";

        /// <summary>The achievement services on a database asset, progression kept by its manager.</summary>
        private static (DiContainer, ProgressionDataManager) Achievements(Recorder platform)
        {
            var container = MatchRig.Build();
            var progression = new ProgressionDataManager { Data = null };
            container.BindInterfacesTo<ProgressionDataManager>().FromInstance(progression);
            var database = ScriptableObject.CreateInstance<AchievementDatabase>();
            JsonUtility.FromJsonOverwrite(Database, database);
            container.Bind<IAchievementsDatabase>().FromInstance(database);
            container.BindInterfacesTo<DefaultSuperweaponsProvider>().AsSingle().WithArguments(WeaponTypeUtility.Superweapons);
            container.BindInterfacesTo<MailUnlockables>().AsSingle();
            container.BindInterfacesAndSelfTo<UnlocksInfo>().AsSingle();
            container.Bind<AchievementUnlockChecker>().AsSingle();
            container.Bind<IPlatformAchievements>().FromInstance(platform);
            container.Bind<SuperweaponUiDataRepository>().FromInstance(ScriptableObject.CreateInstance<SuperweaponUiDataRepository>());
            container.BindInterfacesAndSelfTo<AchievementsListProvider>().AsSingle();
            container.BindInterfacesAndSelfTo<PlatformAchievementsManager>().AsSingle();
            return (container, progression);
        }

        [Fact]
        public void TheAchievementListShowsEachDatabaseEntryUnderItsCategoryUnlockedByTheProgression()
        {
            var (container, progression) = Achievements(new Recorder());
            // One game played and one USA win should unlock FIRST and the USA win entry, and
            // nothing else.
            var data = PersistentProgressionData.CreateEmpty();
            data.GamesPlayed = 1;
            data.SuperpowerPlayStats.Add(new SuperpowerPlayStats { SuperpowerName = "USA", PlayCount = 1, WinCount = 1 });
            progression.Write(data);
            var list = container.Resolve<AchievementsListProvider>();
            list.Initialize();

            var special = list.CategorizedAchievements[new I2.Loc.LocalizedString("Special")];
            Assert.Equal(new[] { "FIRST", "BEAT_3", "PEACE", "MESSAGE" }, special.Select(a => a.TitleLoc.mTerm));
            Assert.Equal(new[] { true, false, false, false }, special.Select(a => a.IsUnlocked));
            Assert.True(list.CategorizedAchievements[new I2.Loc.LocalizedString("PlayAs")].Single().IsUnlocked);
            // Two of the five database entries are unlocked, so progress is 2/5 = 0.4.
            Assert.Equal(2f / 5, list.AchievementsProgress);
        }

        [Fact]
        public void SavedProgressionReachesThePlatformsAsUnlocksAndPartialProgress()
        {
            var platform = new Recorder();
            var (container, progression) = Achievements(platform);
            // With empty progression, Initialize reports the two win-based achievements as 0/1
            // progress and unlocks nothing.
            container.Resolve<PlatformAchievementsManager>().Initialize();
            Assert.Equal(new[] { "FIRST 0/1", "WIN_USA 0/1" }, platform.Log);

            platform.Log.Clear();
            var data = progression.Read();
            data.WorldPeaceAchieved = true;
            data.MaxOpponentsBeaten = 3;
            progression.Write(data);
            // A single write reports the progress lines again, then BEAT_3 (three opponents beaten
            // meets its threshold of 3) and PEACE as unlocks.
            Assert.Equal(new[] { "FIRST 0/1", "WIN_USA 0/1", "BEAT_3", "PEACE" }, platform.Log);
        }

        [Fact]
        public void ACompositeActionMovesPastAStepAlreadyDoneAndOneThatEndedBeforeItsControllerIsDisposedByIt()
        {
            var container = MatchRig.Build();
            var actions = container.Resolve<GameActionFactory>();
            // A composite of two steps is interrupted before the controller ever updates it; one
            // update must still remove it from the action storage.
            var ended = actions.Create(new GameActionInitializationData(0, 1f), new GameActionInitializationData(0, 1f));
            ended.Interrupt();
            var controller = container.Resolve<GameActionCompositeController>();
            controller.OnUpdate(0f);
            Assert.DoesNotContain(ended, container.Resolve<IEntitiesStorage<IGameAction>>().Entities);

            // A parent restored on a step that had finished takes up the next one.
            var done = actions.Create(0, 1f, GameActionType.Construct, true);
            done.Progress = 1f;
            var next = actions.Create(0, 1f, GameActionType.Spawn, true);
            // The parent is built around a first step that already has full progress, so it moves
            // straight to the second step: it reports Spawn as its type, is Started, and its
            // active step is next.
            var parent = actions.Create(0, 2f, GameActionType.Composite, new List<IGameAction> { done, next }, false);
            Assert.Equal((GameActionType.Spawn, GameActionState.Started, true), (parent.Type, parent.State, next.IsActive));
            // Finishing the last step completes the parent at once, without a controller update.
            next.Progress = 1f;
            Assert.Equal(GameActionState.Completed, parent.State);
        }

        [Fact]
        public void PersistentDataWrittenThroughItsManagersIsReadBackOnTheNextStartAndClearedForGood()
        {
            // A unique temporary folder per run keeps saved files from earlier runs or parallel
            // tests out of the read-back.
            var dir = Path.Combine(Path.GetTempPath(), "tests-persistent-" + Guid.NewGuid().ToString("N"));
            (ProgressionDataManager, TutorialProgressDataManager, GameSaveDataManager) Start()
            {
                // Each call builds new managers and a new syncer over the same folder, like a
                // fresh app start. The syncer must initialize with Status.Ok before anything is
                // read.
                var managers = (new ProgressionDataManager(), new TutorialProgressDataManager(), new GameSaveDataManager());
                var syncer = new PersistentDataSyncer(new PersistentDataManager[] { managers.Item1, managers.Item2, managers.Item3 },
                    new FileIO(dir), new JsonConverter());
                Assert.True(syncer.InitializeAsync().Result.Status == Status.Ok);
                return managers;
            }

            var (progression, tutorial, save) = Start();
            var data = progression.Read();
            data.GamesPlayed = 4;
            data.WorldPeaceAchieved = true;
            data.Faction = "Blue";
            data.ConqueringAchievementsUnlocked.Add("USA");
            data.SuperpowerPlayStats.Add(new SuperpowerPlayStats { SuperpowerName = "Russia", PlayCount = 3, WinCount = 2, WonHardcore = true });
            // WriteImmediate is used so the files exist before the second Start reads them.
            progression.WriteImmediate(data);
            tutorial.WriteImmediate(new TutorialProgress(new List<TutorialStepId> { (TutorialStepId)7, (TutorialStepId)9 }));
            save.WriteImmediate(new PersistentGameSave { Base64GameData = "AAEC" });

            var (progression2, tutorial2, save2) = Start();
            var read = progression2.Read();
            Assert.Equal((4, true, "Blue"), (read.GamesPlayed, read.WorldPeaceAchieved, read.Faction));
            Assert.Equal(new[] { "USA" }, read.ConqueringAchievementsUnlocked);
            Assert.Equal(data.SuperpowerPlayStats, read.SuperpowerPlayStats);
            Assert.Equal(new[] { (TutorialStepId)7, (TutorialStepId)9 }, tutorial2.Read().PassedSteps);
            Assert.Equal("AAEC", save2.Read().Base64GameData);

            // Clearing on the second start must persist: a third start reads no game data at all.
            save2.Clear();
            Assert.Null(Start().Item3.Read().Base64GameData);
            Directory.Delete(dir, true);
        }
    }
}
