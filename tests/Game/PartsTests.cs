using System.Collections.Generic;
using System.Linq;
using Evdarel.Achievements;
using Evdarel.Ads;
using Evdarel.Analytics.API;
using Evdarel.Bots.Grudges;
using Evdarel.Cooldowns;
using Evdarel.Data.PersistentData;
using Evdarel.Data.PersistentData.Managers;
using Evdarel.Diplomacy;
using Evdarel.Diplomacy.Generated;
using Evdarel.GameActions;
using Evdarel.Hotkeys;
using Evdarel.Localization;
using Evdarel.Nations;
using Evdarel.NewsBulletin;
using Evdarel.Research.Data;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using Evdarel.Serialization;
using Evdarel.Superpowers;
using Evdarel.TelleTo.Scripts.Achievements.Platform;
using Evdarel.Tutorial;
using Evdarel.UiImplementation.Windows;
using Evdarel.Utilities;
using I2.Loc;
using Newtonsoft.Json.Linq;
using Ralvevik.MVRP.Command;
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
    public class PartsTests
    {
        public PartsTests() => EngineLoop.Reset();

        private static ICommand WatchAd(DiContainer container, List<string> log) =>
            container.Resolve<IAdsCommandFactory>().Create(AnalyticsEventID.PlayerWatchesAdsWonWithBonusResearch, new AdsCallbacks
            {
                AdsStart = () => log.Add("start"), AdsReward = () => log.Add("reward"), AdsFinish = s => log.Add(s.ToString())
            });

        [Fact]
        public void TheInstalledAdsAreNeverReadySoAWatchAdCommandCannotRunOrReportAnything()
        {
            var container = new DiContainer();
            var analytics = new Recorder();
            container.Bind<IAnalyticsApi>().FromInstance(analytics);
            var command = WatchAd(UiRig.Install<AdsInstaller>(container), analytics.Log);

            Assert.False(command.CanExecute());
            command.Execute();
            Assert.Empty(analytics.Log);
        }

        [Fact]
        public void AReadyAdRunsItsCallbacksAndIsReportedToAnalytics()
        {
            var container = new DiContainer();
            var analytics = new Recorder();
            container.Bind<IAnalyticsApi>().FromInstance(analytics);
            container.Bind<IAdsProvider>().FromInstance(new NullAdsProvider(true));
            container.Decorate<IAdsProvider>().With<AdsAnalyticsDecorator>();
            container.BindFactory<AdsCallbacks, WatchAdsCommand, WatchAdsCommand.Factory>().AsSingle();
            container.Bind<IAdsCommandFactory>().To<AdsCommandsFactory>().AsSingle();
            var command = WatchAd(container, analytics.Log);

            Assert.True(command.CanExecute());
            command.Execute();
            Assert.Equal(new[] { "PlayerWatchesAdsWonWithBonusResearch", "start", "AdsStarted", "reward", "Ok", "AdsEnded" }, analytics.Log);
        }

        [Fact]
        public void EveryPlatformIdOfTheAchievementDatabaseHasAStoreIdAndAnUnknownOneNone()
        {
            var mapping = GameData.Asset<PlatformAchievementsMapping>("PlatformAchievementsMapping.json");
            var database = GameData.Asset<AchievementDatabase>("AchievementDatabase.json");

            Assert.All(database.Descriptions, d => Assert.False(string.IsNullOrEmpty(mapping.GetPlatformId(d.PlatformID))));
            Assert.Equal("WORLD_PEACE", mapping.GetPlatformId("ACH_WORLD_PEACE"));
            Assert.Equal(string.Empty, mapping.GetPlatformId("ACH_NONE"));
        }

#if BF_STEAM
        [Fact]
        public void SteamUnlocksTheStoreAchievementMappedFromTheGameId()
        {
            var container = new DiContainer();
            var installer = ScriptableObject.CreateInstance<Evdarel.Steam.SteamInstaller>();
            UiRig.Set(installer, "_appId", 480u);
            UiRig.Set(installer, "_achievementsMapping", GameData.Asset<PlatformAchievementsMapping>("PlatformAchievementsMapping.json"));
            container.Inject(installer);
            installer.InstallBindings();
            using var steam = (Evdarel.Steam.SteamClient)container.Resolve<Evdarel.Achievements.Platform.IPlatformAchievements>();
            steam.UnlockAchievement("ACH_WORLD_PEACE");
            Assert.True(new Steamworks.Data.Achievement("WORLD_PEACE").State);
            Assert.False(new Steamworks.Data.Achievement("HIDDEN_MESSAGE").State);
        }
#endif

        [Fact]
        public void ACooldownLastsItsTimeAndEndsWithItsAction()
        {
            var container = MatchRig.Build();
            var action = container.Resolve<FixedTimeCooldownFactory.Provider>().Create(0, 2f).Create();
            var storage = container.Resolve<IEntitiesStorage<ICooldown>>();
            var cooldown = container.Resolve<IModelFactory<ICooldown, IGameAction>>().Create(action);

            EngineLoop.Step(1.5f);
            Assert.Contains(cooldown, storage.Entities);
            EngineLoop.Step(1f);
            Assert.Equal(GameActionState.Completed, action.State);
            Assert.DoesNotContain(cooldown, storage.Entities);
        }

        [Fact]
        public void ATreatyNeedsLivingReceiversRoomForEveryoneAndPowersOfComparableSize()
        {
            var container = MatchRig.Build();
            container.Bind<IAttacksEnRouteWatcher>().To<Idle>().AsSingle();
            TreatyInstallerBase.Install(container);
            container.BindPropertySerializationFactory<TreatyPropertySerializationFactory, ITreaty>();
            var diplomacy = container.Instantiate<WorldDiplomacyModel>(new object[] { 1 });
            var reader = container.Resolve<Ralvevik.DataManagement.IDataRepositoryReader>();
            var (members, difference) = (reader.Read(" Diplomacy", "MaxTreatyMembers").GetInt(), reader.Read(" Diplomacy", "MaxNationDifference").GetInt());
            var infos = container.Resolve<ISuperpowersReader>().AvailableSuperpowers;
            var powers = infos.Select(info =>
            {
                var power = new SuperpowerModel(info.SuperpowerId + 10, info, new List<WeaponType>()) { IsAlive = true };
                UiRig.Set(power, "<Grudges>k__BackingField", new List<IGrudge>()); // what the injected constructor starts with
                power.Nations.Add(new NationModel(info.SuperpowerId + 20, null, new NationSilos(), info.SuperpowerId));
                return (ISuperpower)power;
            }).ToList();
            bool Viable(int petitioners, params ISuperpower[] receivers) => diplomacy.IsTreatyViable(powers.Take(petitioners).ToList(), receivers);

            Assert.True(Viable(1, powers.Skip(1).Take(members - 1).ToArray()));
            Assert.False(Viable(1, powers.Skip(1).Take(members).ToArray()));
            Assert.False(Viable(2, powers[1]));
            for (int i = 0; i < difference; i++)
                powers[3].Nations.Add(new NationModel(30 + i, null, new NationSilos(), 3));
            Assert.True(Viable(1, powers[3]));
            powers[3].Nations.Add(new NationModel(29, null, new NationSilos(), 3));
            Assert.False(Viable(1, powers[3]));
            powers[2].IsAlive = false;
            Assert.False(Viable(1, powers[2]));
        }

        [Fact]
        public void AResearchOpensOnceItsRequirementsAreResearchedClosesWhenDoneAndIsRestoredFromASave()
        {
            var library = MatchRig.Build().Instantiate<ResearchLibrary>();
            var first = library.Nodes.First(n => n.Requirements.Count == 0 && n.Type != Evdarel.Research.ResearchType.SuperWeapon);
            var next = library.Nodes.First(n => n.Requirements.SequenceEqual(new[] { first.Id }));
            Assert.True(first.CanBeResearched.Value);
            Assert.False(next.CanBeResearched.Value);
            Assert.True(library.IsSuperweaponResearch(library.Nodes.Last().Id));

            first.IsResearched.Value = true;
            Assert.False(first.CanBeResearched.Value);
            Assert.True(next.CanBeResearched.Value);

            var restored = MatchRig.Build().Instantiate<ResearchLibrary>();
            restored.Deserialize(new ByteArrayConverter(library.Serialize()));
            Assert.True(restored.GetResearch(next.Id).CanBeResearched.Value);
        }

        [Fact]
        public void ARebindIsSavedInTheOptionsAndReadBackByTheNextStartUntilTheDefaultsAreRestored()
        {
            var map = GameData.Asset<HotkeyBindMap>("HotkeyBindMap.json");
            var pause = map.Bindings.Last(b => b.Action == HotkeyAction.Pause).Key;
            HotkeyConfig Start() => UiRig.Install<HotkeyInstaller>(new DiContainer(), ("_bindMap", map)).Resolve<HotkeyConfig>();

            var options = new PlayerPrefsOptionsContainer();
            var saved = options.Hotkeys;
            try
            {
                var config = Start();
                Assert.Equal(pause, config.GetBindingForAction(HotkeyAction.Pause));
                config.RebindAction(HotkeyAction.Pause, KeyCode.F15);
                options.Hotkeys = config.Serialize();

                var next = Start();
                next.Deserialize(options.Hotkeys);
                Assert.Equal(KeyCode.F15, next.GetBindingForAction(HotkeyAction.Pause));
                Assert.False(next.ContainsKey(pause));
                next.ResetBinds();
                Assert.Equal(pause, next.GetBindingForAction(HotkeyAction.Pause));
            }
            finally
            {
                options.Hotkeys = saved;
            }
        }

        [Fact]
        public void HeadlinesComeInTheAskedLanguageElseTheFallbackOnePageAtATime()
        {
            var repositories = JObject.Parse(GameData.Text("NewsRepository.json"))["items"].Select(item =>
            {
                var repository = ScriptableObject.CreateInstance<NewsRepository>();
                JsonUtility.FromJsonOverwrite(item.ToString(), repository);
                return repository;
            }).ToArray();
            var news = new ScriptableAggregatorNewsProvider(repositories, "en");

            string[] Headers(int offset, string language) => news.FetchHeadlines(offset, 5, language).Result.Select(h => h.Header).ToArray();
            var (en, ru) = (repositories.Single(r => r.LanguageCode == "en"), repositories.Single(r => r.LanguageCode == "ru"));
            Assert.Equal(ru.FetchHeadlines(1, 5).Select(h => h.Header), Headers(1, "ru"));
            Assert.Equal(en.FetchHeadlines(0, 5).Select(h => h.Header), Headers(0, "de"));
            Assert.NotEqual(Headers(0, "en"), Headers(0, "ru"));
            Assert.Empty(Headers(en.FetchHeadlines(0, 100).Count, "en"));
        }

        [Fact]
        public void SwitchingTheLanguageRetranslatesTheGamesKeysAndTellsTheListeners()
        {
            var english = LocalizationManager.CurrentLanguageCode;
            int told = 0;
            LocalizationManager.OnLocalizeCallback listener = () => told++;
            LocalizationManager.OnLocalizeEvent += listener;
            try
            {
                Assert.True(I2LocExtensions.HasLanguageCode("ru"));
                Assert.False(I2LocExtensions.HasLanguageCode("xx"));
                LocalizationManager.CurrentLanguageCode = "ru";
                Assert.Equal("Да", "08_TM_Yes".Localized().ToString());
                Assert.Equal("ru", I2LocExtensions.GetCurrentLanguageTwoLetterISOLanguageCode());
                LocalizationManager.CurrentLanguageCode = "en";
                Assert.Equal("Yes", "08_TM_Yes".Localized().ToString());
                Assert.Equal(2, told);
            }
            finally
            {
                LocalizationManager.OnLocalizeEvent -= listener;
                LocalizationManager.CurrentLanguageCode = english;
            }
        }

        [Fact]
        public void ATutorialSequenceOpensItsWindowOnlyTheFirstTimeItIsTriggered()
        {
            var container = new DiContainer();
            var ui = UiRig.Build(container, UiRig.Prefab<PlaceholderWindow>("Tutorial", "{\"_id\":\"Tutorial\"}"));
            var progress = new TutorialProgressDataManager { Data = null };
            var sequences = GameData.Asset<TutorialSequenceRepository>("TutorialSequenceRepository.json");
            var first = sequences._sequences.Last()[0];
            var controller = new TutorialController(progress, new TutorialSequencer(sequences, ui));

            controller.TriggerTutorialSequence(first);
            Assert.Equal("Tutorial", ui.CurrentWindow?.Id);
            Assert.Equal(new[] { first }, progress.Read().PassedSteps);

            ui.CloseCurrentWindow();
            controller.TriggerTutorialSequence(first);
            Assert.Null(ui.CurrentWindow);
        }
    }
}
