using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Mailchimp;
using UnityEngine;
using Zenject;

namespace Tests.Jobs
{
    /// <summary>
    /// The game started as the host starts it, in a data folder of its own and with one random seed, so that each
    /// run plays the same; input lines go through Play, and the log is kept for the assertions.
    /// </summary>
    public abstract class HostRun : IDisposable
    {
        protected readonly string _dataPath = Path.Combine(Path.GetTempPath(), "host-run-" + Guid.NewGuid().ToString("N"));
        protected readonly List<string> _log = new List<string>();
        protected readonly MailchimpListServer _mail;

        protected HostRun()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", _dataPath);
            Environment.SetEnvironmentVariable("MAILCHIMP_BASE_URL", null);
            EngineLoop.Reset();
            // The bots play by the engine's random numbers: one seed makes every run play the same match.
            UnityEngine.Random.InitState(1);
            Application.logMessageReceived += OnLog;
            _mail = Program.Start();
        }

        public virtual void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            EngineLoop.Reset();
            _mail.Stop();
            Environment.SetEnvironmentVariable("MAILCHIMP_BASE_URL", null);
            Directory.Delete(_dataPath, true);
        }

        private void OnLog(string message, string stackTrace, LogType type) => _log.Add(type == LogType.Exception ? "[Exception] " + message : message);

        protected static string Play(params string[] lines)
        {
            foreach (var line in lines) Program.Line(line);
            return Program.Screen();
        }

        // Tab opens the console, the command is typed and entered, Tab closes it.
        protected static string Cheat(string command) => Play("key Tab", "type console " + command, "key Return", "key Tab");

        protected int Count(string text) => _log.Count(l => l.Contains(text));

        protected static T Game<T>() => UnityEngine.Object.FindObjectsOfType<SceneContext>()
            .First(c => c.gameObject.scene.name == Evdarel.Game.Scenes.GameScene).Container.Resolve<T>();

        /// <summary>A new match from the menu as USA with Tsar and the given second superweapon.</summary>
        protected static void NewMatch(string secondWeapon, bool closeTutorial = true)
        {
            Play("wait 4", "click MainMenu/_startGameButton", "click SuperpowerSelectionWindow/_continueButton",
                "click SuperweaponSelectionWindow/Tsar", "click SuperweaponSelectionWindow/" + secondWeapon,
                "click SuperweaponSelectionWindow/Ok", "wait 2");
            if (closeTutorial) Play("click Tutorial/Back");
        }
    }
}
