using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Evdarel.Rockets;
using Evdarel.Rockets.View;
using Host;
using Mailchimp;
using Tests.Libraries;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Jobs
{
    /// <summary>
    /// The developer console's cheats, the ending's result, the hidden message a win reveals, and the superweapon views
    /// that fade their renderers, run as the host runs them: a match as USA (Tsar and Trident), then input lines.
    /// </summary>
    [Collection(EngineCollection.NAME)]
    public sealed class CheatsTests : HostRun
    {
        public CheatsTests()
        {
            NewMatch("Trident");
        }

        [Fact]
        public void ConsoleCheatsTypedIntoTheConsoleChangeTheMatch()
        {
            Assert.DoesNotContain("_superweapon2Button/_description=\"Ready to build\"", Program.Screen());
            // Typed while the console is closed, the text goes nowhere.
            Play("type console win", "key Return");
            var screen = Cheat("research");
            Assert.Contains("_superweapon1Button/_description=\"Ready to build\"", screen);
            Assert.Contains("_superweapon2Button/_description=\"Ready to build\"", screen);
            Assert.Contains("[Game] GameWindow", screen);
        }

        [Fact]
        public void AWinRevealsALetterOfTheHiddenMessage()
        {
            var screen = Play("key Tab", "type console win", "key Return", "wait 2");
            Assert.Contains("[Ending] GameEndingWindow", screen);
            Assert.Contains("_hiddenMessageWidget/_letterText=\"r\"", screen);
            Assert.Contains("_hiddenMessageWidget/_messageText=\"# ]{r#<%$ %#>$. {&$ ?</| ~!<<!<% >?}$ !] <?{ {? =/#|.\"", screen);
            Assert.Contains("\"CharactersUnlocked\":\"1\"", File.ReadAllText(Path.Combine(_dataPath, "Progression.fs")));
        }

        [Fact]
        public void TheEndingSaysWonOrLostAndALossAfterAWinShowsNoLetter()
        {
            Cheat("win");
            var won = Play("wait 2");
            Assert.Contains("_resultText=\"Victory\"", won);
            Assert.Contains("_unlockText=\"22% unlocked\"", won);
            Play("click Ending/MainMenu", "wait 2", "click Tutorial/Back");
            NewMatch("Trident");
            Cheat("lose");
            var lost = Play("wait 2");
            Assert.Contains("_resultText=\"Defeat\"", lost);
            Assert.DoesNotContain("_letterText", lost);
        }

        [Fact]
        public void SuperweaponViewsFadeThroughTheMaterialReplacer()
        {
            Cheat("research");
            Cheat("turbo true");
            Play("click Game/_superweapon2Button/_button", "wait 1", "click Game/_superweapon2Button/_button", "wait 0.5",
                "tap 3", "wait 0.4", "tap 3", "wait 20");
            Assert.Contains(_log, l => l.Contains("Trident_CHILD of power 0 hits countries 3"));

            // The stealth bomber's view: a renderer turns to a see-through copy of its material, and back.
            var views = Game<WeaponViewRepository>();
            var bomber = views.Create(new WeaponTypeLevel(WeaponType.StealthBomber));
            var material = new Material(Shader.Find("Standard"));
            var renderer = new GameObject("Body").AddComponent<MeshRenderer>();
            renderer.sharedMaterial = material;
            renderer.transform.SetParent(bomber.transform);
            bomber.GetComponent<StealthView>().Enter();
            Play("wait 0.2");
            Assert.Equal(3000, renderer.sharedMaterial.renderQueue);
            bomber.GetComponent<StealthView>().Exit();
            Play("wait 0.2");
            Assert.Same(material, renderer.sharedMaterial);
            // The solar laser's view fades out through its FadeOutView, then returns to its pool.
            var laser = views.Create(new WeaponTypeLevel(WeaponType.SolarLaser_DUMMY));
            laser.GetComponent<Evdarel.Superweapons.SolarLaser.SolarLaserView>().Disappear(laser);
            Play("wait 1");
            Assert.DoesNotContain(_log, l => l.StartsWith("[Exception]"));
        }
    }
}
