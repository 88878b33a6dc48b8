/*
 * Drives the whole game through menu jobs: each test feeds input lines to Play and checks the
 * screen text it returns, the shared _log lines, or game services resolved through Get. Successive
 * Play calls in one test continue the same running game, so later lines act on the windows that
 * earlier ones opened. Tests that change static engine or localisation state put it back, in
 * Dispose or in a finally block, because every test in the engine collection runs one after
 * another in the same process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Evdarel.Achievements.Unlocks;
using Evdarel.Audio;
using Evdarel.Data.PersistentData;
using Evdarel.Hotkeys;
using Evdarel.Rockets;
using Evdarel.Session;
using Host;
using I2.Loc;
using Mailchimp;
using Ralvevik.MVRP.Storage;
using Tests.Libraries;
using Tests.Start;
using UnityEngine;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>
    /// The player's jobs outside a match, run as the host runs them: the game started as Unity starts it, then input
    /// lines (click, type, key, wait) through the game's own windows, read back from the screen and the game's state.
    /// </summary>
    [Collection(EngineCollection.NAME)]
    public sealed class MenuJobsTests : HostRun
    {
        /// <summary>
        /// Leading input line of most jobs; after this wait the jobs below click main menu buttons
        /// directly, with no key press to leave the intro.
        /// </summary>
        private const string Menu = "wait 4";

        public override void Dispose()
        {
            // The language code is static, and TheNextLanguageRetranslatesTheOptions switches it
            // to "ru"; without this reset, later tests would read translated texts and fail their
            // English asserts.
            LocalizationManager.CurrentLanguageCode = "en";
            base.Dispose();
        }

        /// <summary>
        /// Resolves the game's own service instances, so asserts can check stored state as well as
        /// what the screen shows.
        /// </summary>
        private static T Get<T>() => StartTests.Resolve<T>();

        // Start and menu

        [Fact]
        public void TheIntroPlaysUntilAClickThenTheMainMenuShowsTheUnlockProgress()
        {
            // Half a second in, the intro is still the active window; a mouse click then moves to
            // the main menu, which on a fresh start reports no unlocks and logs no invalid
            // superpower.
            Assert.StartsWith("[Intro]", Play("wait 0.5"));
            var menu = Play("key Mouse0");
            Assert.StartsWith("[MainMenu]", menu);
            Assert.Contains("_unlockText=\"0% unlocked\"", menu);
            Assert.DoesNotContain(_log, l => l.Contains("Invalid superpower"));
        }

        [Fact]
        public void TheCreditsListTheirLines()
        {
            var screen = Play(Menu, "click MainMenu/Credits", "wait 1");
            Assert.Contains("_text=\"Credits\"", screen);
            Assert.Contains("_text=\"Ralvevik\"", screen);
        }

        [Fact]
        public void TheAchievementsListShowsEachCategoryAndItsEntries()
        {
            var screen = Play(Menu, "click MainMenu/Achievements", "wait 1");
            Assert.Contains("_achievementHeaderPrefab/_text=\"Play as\"", screen);
            Assert.Contains("_achievementItemPrefab/_text=\"Win a match as Europe\"", screen);
        }

        [Fact]
        public void SocialLinksOpenTheirPages()
        {
            Play(Menu, "click MainMenu/Discord", "click MainMenu/Store");
            // Opened pages are recorded as OpenURL lines in _log, which is how the test sees that
            // both buttons followed their links.
            Assert.Contains("OpenURL: https://example.com/discord", _log);
            Assert.Contains("OpenURL: https://example.com/store", _log);
        }

        [Fact]
        public void QuitEndsTheGame()
        {
            Play(Menu, "click MainMenu/Quit");
            // Quit only sets the loop's quit flag, which the test reads directly.
            Assert.True(EngineLoop.QuitRequested);
        }

        // Options

        [Fact]
        public void TheBarsSetTheVolumesAndTheZoomAndKeepThem()
        {
            // Each click moves one bar by one step. The asserts compare the stored options to
            // three decimal places because they are floats, and the last assert checks that the
            // music change also reached the volume controller and not only the saved options.
            Play(Menu, "click MainMenu/Options", "wait 1", "click Options/_pcReferences/_musicBar/_increaseButton",
                "click Options/_pcReferences/_masterBar/_decreaseButton", "click Options/_pcReferences/_zoomBar/_decreaseButton");
            var options = Get<IOptionsContainer>();
            Assert.Equal(0.6f, options.MusicVolume, 3);
            Assert.Equal(0.4f, options.MasterVolume, 3);
            Assert.Equal(0.9f, options.ZoomLevel, 3);
            Assert.Equal(0.6f, Get<IVolumeController>().MusicVolume, 3);
        }

        [Fact]
        public void TheOptionsShowTheCurrentResolution()
        {
            // The text mirrors the current screen size, which the display settings test resets to
            // 1920 by 1080 after changing it.
            Assert.Contains("_resolutionText=\"1920*1080\"", Play(Menu, "click MainMenu/Options", "wait 1"));
        }

        [Fact]
        public void TheNextLanguageRetranslatesTheOptions()
        {
            // One NextLanguage click moves from English to Russian, and the analytics label is
            // rebuilt in the new language on the same screen.
            var screen = Play(Menu, "click MainMenu/Options", "wait 1", "click Options/NextLanguage");
            Assert.Equal("ru", LocalizationManager.CurrentLanguageCode);
            Assert.Contains("_analyticsText=\"Включено\"", screen);
        }

        [Fact]
        public void DisplaySettingsChangeQualityVSyncAndTheConfirmedResolution()
        {
            // Quality, vSync and resolution are static engine settings; the finally block restores
            // quality level 2, vSync 1 and 1920 by 1080 even if an assert fails, so later tests
            // such as the resolution text check see the defaults.
            try
            {
                // NextResolution picks the next size, which the set button and Ok confirm; the
                // tuple then expects quality level 1 (shown as Medium), vSync count 0 and a width
                // of 2560, which is also kept in the options.
                var screen = Play(Menu, "click MainMenu/Options", "wait 1", "click Options/QualityDown", "click Options/VSyncOff",
                    "click Options/NextResolution", "click Options/_setResolutionButton", "click Options/Ok");
                Assert.Contains("_qualityText=\"Medium\"", screen);
                Assert.Contains("_vsyncText=\"Disabled\"", screen);
                Assert.Contains("_resolutionText=\"2560*1440\"", screen);
                Assert.Equal((1, 0, 2560), (QualitySettings.GetQualityLevel(), QualitySettings.vSyncCount, Screen.width));
                Assert.Equal(2560, Get<IOptionsContainer>().ScreenWidth);
            }
            finally
            {
                QualitySettings.SetQualityLevel(2);
                QualitySettings.vSyncCount = 1;
                Screen.SetResolution(1920, 1080, true);
            }
        }

        [Fact]
        public void AnalyticsConsentIsWithdrawnAndShown()
        {
            // One click on the analytics entry turns consent off, and both the label and the
            // stored AnalyticsActive flag must show it.
            Assert.Contains("_analyticsText=\"Disabled\"", Play(Menu, "click MainMenu/Options", "wait 1", "click Options/Analytics"));
            Assert.False(Get<IOptionsContainer>().AnalyticsActive);
        }

        // Hotkeys and tutorial

        [Fact]
        public void ARebindIsShownSavedAndUsedByTheHotkeys()
        {
            // Clicking the Pause entry waits for a key, and pressing P binds it. The rebind is
            // checked three ways: the entry's label, the live hotkey config, and the saved hotkey
            // text in the options.
            var screen = Play(Menu, "click MainMenu/KeyRebind", "click KeyRebind/Pause", "key P", "wait 0.2");
            Assert.Contains("Pause/_keyText=\"P\"", screen);
            Assert.Equal(KeyCode.P, Get<HotkeyConfig>().GetBindingForAction(HotkeyAction.Pause));
            Assert.Contains("Pause P", Get<IOptionsContainer>().Hotkeys);
        }

        [Fact]
        public void TheTutorialShowsItsSlidesFromTheMenu()
        {
            Assert.Contains("_titleText=\"Welcome, commander\"", Play(Menu, "click MainMenu/Tutorial", "wait 0.5"));
            // The tutorial stays open from the previous Play call; next shows the second slide,
            // and Back returns to the main menu.
            Assert.Contains("_titleText=\"Selecting nations\"", Play("click Tutorial/_nextButton"));
            Assert.StartsWith("[MainMenu]", Play("click Tutorial/Back", "wait 0.5"));
        }

        // Mail, news and logs

        [Fact]
        public void TheNewsletterSignupReachesTheMailListAndUnlocksTheMailRewards()
        {
            // Fills the newsletter window with name, surname, mail and the war faction, then
            // submits; the two-second wait gives the signup time to reach the mail list held by
            // the test in _mail.
            Play(Menu, "click MainMenu/Newsletter", "type Newsletter/_nameText Ada", "type Newsletter/_surnameText Lovelace",
                "type Newsletter/_mailText ada@example.com", "click Newsletter/_warToggle", "click Newsletter/Submit", "wait 2");
            var member = Assert.Single(_mail.GetMembers("YOUR_MAILCHIMP_LIST_ID"));
            // Exactly one member is stored, subscribed, with the faction from the toggle and the
            // surname as merge fields.
            Assert.Equal(("ada@example.com", "subscribed", "WAR", "Lovelace"),
                (member.EmailAddress, member.Status, member.MergeFields["FACTION"], member.MergeFields["LNAME"]));
            // The signup unlocks China as a reward, and no .mailSubmissionData file is left in the
            // data folder afterwards.
            Assert.True(Get<UnlocksInfo>().IsSuperpowerUnlocked("China"));
            Assert.False(File.Exists(Path.Combine(_dataPath, ".mailSubmissionData")));
        }

        [Fact]
        public void TheMenuNewsletterFormSignsUpWithAFaction()
        {
            // The main menu's own form takes only a mail address and a faction; the peace toggle
            // becomes the PEACE faction, and the signup is recorded as MailSubmitted in the
            // persistent progression data.
            Play(Menu, "type MainMenu/_mailText grace@example.com", "click MainMenu/_peaceToggle", "click MainMenu/Submit", "wait 2");
            Assert.Equal("PEACE", Assert.Single(_mail.GetMembers("YOUR_MAILCHIMP_LIST_ID")).MergeFields["FACTION"]);
            Assert.True(Get<IPersistentDataAccess<PersistentProgressionData>>().Read().MailSubmitted);
        }

        [Fact]
        public void TheNewsBulletinShowsTheHeadlinesOfTheLanguageAndOpensThem()
        {
            // The bulletin's learn-more button shows the headline and opens its page, logged as an
            // OpenURL line; switching language in the options and going back rebuilds the headline
            // in Russian.
            Assert.Contains("_header=\"Welcome, commander\"", Play(Menu, "click MainMenu/_learnMoreButton"));
            Assert.Contains("OpenURL: https://example.com/news/welcome", _log);
            var screen = Play("click MainMenu/Options", "click Options/NextLanguage", "click Options/Back", "wait 0.5");
            Assert.Contains("_header=\"Добро пожаловать, командир\"", screen);
        }

        [Fact]
        public void SendLogsSharesTheHtmlLog()
        {
            // Sending logs shares the HTML log file from the data folder, which appears as a share
            // line in _log.
            Play(Menu, "click SendLogsUI/Send");
            Assert.Contains(_log, l => l.StartsWith("[NativeShare] share") && l.Contains(_dataPath) && l.EndsWith(".html"));
        }

        // A new match, up to ApplicationController.StartGame

        [Fact]
        public void ANewMatchStartsWithTheChosenSuperpowerOpponentsHardcoreAndSuperweapons()
        {
            // Next moves the selection to Russia, which the session later stores as index 1; the
            // plus button raises the opponent count to 3, and the toggle turns hardcore on.
            var screen = Play(Menu, "click MainMenu/_startGameButton", "click SuperpowerSelectionWindow/Next",
                "click SuperpowerSelectionWindow/_plusButton", "click SuperpowerSelectionWindow/_hardcoreToggle", "wait 0.5");
            Assert.Contains("_superpowerNameText=\"Russia\"", screen);
            Assert.Contains("_text=\"Win a match as Russia\"", screen);
            Assert.Contains("_opponentsCountDisplay=\"3\"", screen);
            Assert.Contains("_hardcoreText=\"On\"", screen);
            // Two superweapons are chosen, the details of the last one are shown, and KaliStorm is
            // listed as off.
            screen = Play("click SuperpowerSelectionWindow/_continueButton", "click SuperweaponSelectionWindow/Tsar",
                "click SuperweaponSelectionWindow/HypersonicMissile", "wait 0.5");
            Assert.Contains("_nameText=\"Hypersonic missile\"", screen);
            Assert.Contains("KaliStorm(off)", screen);
            // Ok starts the match, and the wait lets the session be created so that its
            // description can be read back from the singleton storage.
            Play("click SuperweaponSelectionWindow/Ok", "wait 0.3");
            var match = Get<ISingletonStorage<ISession>>().Value.GameSessionDescription;
            // The description holds superpower index 1, hardcore on, one bot setup per opponent,
            // and both weapons in the order they were picked.
            Assert.Equal((1, true, 3), (match.SelectedSuperpower, match.HardcoreMode, match.BotsSetup.Length));
            Assert.Equal(new[] { WeaponType.Tsar, WeaponType.HypersonicMissile }, match.SelectedSuperweapons);
        }
    }
}
