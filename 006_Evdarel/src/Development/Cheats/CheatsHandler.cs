/*
 * Runs developer cheat commands typed into the game console. The constructor fills a
 * name-to-handler table through InitCommands and then subscribes to the console's InputEntered
 * event. Each entered line is split on spaces into a command word and arguments, looked up
 * case-insensitively, and run, and the handler's returned string is printed to the console in
 * yellow. Handlers act on the game through the injected storages, the research controller and the
 * bot, diplomacy, game-action and country cheat interfaces. DevMode re-enters the same table to
 * chain other commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Bots;
using Evdarel.Countries;
using Evdarel.Development.Logging;
using Evdarel.Diplomacy;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Research;
using Evdarel.Superpowers;
using Evdarel.Game.Session;
using Evdarel.Game;
using Evdarel.Players;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Development.Cheats
{
	[UsedImplicitly]
	public sealed class CheatsHandler
	{
		/// <summary>
		/// One table entry: the delegate that runs the command, plus the description and example
		/// that help prints.
		/// </summary>
		private struct CheatCommandData
		{
			public CheatCommandHandler Handler;
			public string Description;
			public string ExampleUsage;
		}

		private readonly ISingletonStorage<IStateOfWar> _stateOfWarStorage;
		private readonly GameConsole _console;
		private readonly ResearchController _researchController;
		private readonly ISingletonStorage<IGameSession> _sessionStorage;
		private readonly IEntitiesStorage<ISuperpowerResearch> _researchStorage;
		private readonly IEntitiesStorage<ISuperpower> _powersStorage;
		private readonly IBotOverrides _botOverrides;
		private readonly IDiplomacyCheats _diplomacyCheats;
		private readonly IGameActionCheats _gameActionCheats;
		private readonly ICountryCheats _countryCheats;
		private readonly SendLogsUI _logsUI;
		
		/// <summary>
		/// Keyed by lower-cased command name. AddCommand and ExecuteCommand both lower-case, so
		/// "WIN" and "win" reach the same handler.
		/// </summary>
		private readonly Dictionary<string, CheatCommandData> _commands;
		/// <summary>
		/// Starts false, so the first dev call sends "true" to every toggle it chains.
		/// </summary>
		private bool _isDevMode;

		public CheatsHandler(
			GameConsole console,
			ResearchController researchController,
			ISingletonStorage<IGameSession> sessionStorage,
			IEntitiesStorage<ISuperpowerResearch> researchStorage,
			IEntitiesStorage<ISuperpower> powersStorage,
			IBotOverrides overrides,
			IDiplomacyCheats diplomacyCheats,
			IGameActionCheats gameActionCheats,
			ICountryCheats countryCheats,
			ISingletonStorage<IStateOfWar> stateOfWarStorage,
			[InjectOptional] SendLogsUI logsUI)
		{
			_stateOfWarStorage = stateOfWarStorage.AssertNotNull();
			_console = console.AssertNotNull();
			_researchController = researchController.AssertNotNull();
			_sessionStorage = sessionStorage.AssertNotNull();
			_researchStorage = researchStorage.AssertNotNull();
			_powersStorage = powersStorage.AssertNotNull();
			_botOverrides = overrides.AssertNotNull();
			_diplomacyCheats = diplomacyCheats.AssertNotNull();
			_countryCheats = countryCheats.AssertNotNull();
			_gameActionCheats = gameActionCheats.AssertNotNull();
			// Optional injection, so this may be null; Stealth and Disable check it before
			// touching it.
			_logsUI = logsUI;
			
			_commands = new Dictionary<string, CheatCommandData>();
			InitCommands();

			// Subscribing only after InitCommands means no input can be handled against an empty
			// table.
			_console.InputEntered += OnInputEntered;
		}
		
		private void InitCommands()
		{
			// A duplicate name or a null handler is logged and skipped by AddCommand rather than
			// thrown.
			AddCommand("help", Help, "Prints all available commands with their descriptions to the console", "help");
			AddCommand("win", Win, "Marks all enemy superpowers as dead", "win");
			AddCommand("lose", Lose, "Marks player superpower as dead", "lose");
			AddCommand("truewin", TrueWin, "Triggers the true win", "truewin");
			AddCommand("research", Research, "Maxes out player research", "research");
			AddCommand("research-s", ResearchCommon, "Maxes out player research except superweapons", "research-s");
			AddCommand("freeze", Freeze, "Stops/resumes bot activity", "freeze true");
			AddCommand("override", Override, "Gives/takes manual control over AI controlled nations", "override true");
			AddCommand("treaty", Treaty, "Forges a treaty, regardless of it's legality", "treaty russia australia");
			AddCommand("kill", Kill, "Kills a superpower", "kill russia");
			AddCommand("turbo", Turbo, "Makes all player actions 100x faster", "turbo true");
			AddCommand("dev", DevMode, "Maxes out research and toggles on/off all flags", "dev");
			AddCommand("starwars", StarWars, "Maxes out research of all players (except superweapons)", "starwars");
			AddCommand("stealth", Stealth, "Toggles console button visibility (will still be functional)", "stealth");
			AddCommand("hide", Disable, "Toggles console button (can become unavailable)", "hide");
			AddCommand("immortal", Immortal, "Toggles immortality of countries", "immortal");
		}

		/// <summary>
		/// For each entry it writes the command name in bold with its description, then a
		/// tab-indented italic example, using the console's rich-text tags. Order follows the
		/// dictionary's enumeration, and args is ignored.
		/// </summary>
		private string Help(string[] args)
		{
			var sb = new StringBuilder();
			foreach (var command in _commands)
			{
				sb
					.Append("<b>").Append(command.Key).Append("</b>")
					.Append(": ").AppendLine(command.Value.Description);
				
				sb.Append("\t<i>").Append(command.Value.ExampleUsage).AppendLine("</i>");
			}

			return sb.ToString();
		}

		/// <summary>
		/// Players are addressed by list index, so LocalPlayerIndex must match the Players order.
		/// With 4 players and local index 1, players 0, 2 and 3 are marked dead.
		/// </summary>
		private string Win(string[] args)
		{
			int localPlayerIndex = _sessionStorage.Value.LocalPlayerIndex;

			for (int i = 0; i < _sessionStorage.Value.Players.Count; i++)
			{
				if (i != localPlayerIndex)
				{
					_sessionStorage.Value.Players[i].Superpower.IsAlive = false;
				}
			}

			return "All enemy superpowers have been killed";
		}

		private string Lose(string[] args)
		{
			var localPlayerIndex = _sessionStorage.Value.LocalPlayerIndex;
			_sessionStorage.Value.Players[localPlayerIndex].Superpower.IsAlive = false;
			return "Player superpower have been killed";
		}
		
		/// <summary>
		/// This runs only while the war state still allows peace. It then destroys every silo of
		/// every nation in every stored superpower. The while loop repeats ForceDestroy until
		/// Silos.Count reaches zero, so each call has to remove at least one silo for the loop to
		/// end.
		/// </summary>
		private string TrueWin(string[] args)
		{
			if(!_stateOfWarStorage.Value.IsPeacePossible)
			{
				return "True win is not possible anymore";
			}
			
			for(int i = 0; i < _powersStorage.Entities.Count; i++)
			{
				ISuperpower power = _powersStorage.Entities[i];

				for (int j = 0; j < power.Nations.Count; j++)
				{
					INation nation = power.Nations[j];
					
					while(nation.Silos.Count > 0)
					{
						nation.Silos.ForceDestroy();
					}
				}
			}

			return "True win";
		}

		/// <summary>
		/// Finds the local player's research record by superpower id and finishes every node,
		/// superweapons included, through the research controller. The command expects a record to
		/// exist for that id.
		/// </summary>
		private string Research(string[] args)
		{
			var localPlayerIndex = _sessionStorage.Value.LocalPlayerIndex;
			var superpowerId = _sessionStorage.Value.Players[localPlayerIndex].Superpower.StaticData.SuperpowerId;
			var research = _researchStorage.FirstOrDefault(r => r.SuperpowerId == superpowerId);

			for (var i = 0; i < research.Subjects.Nodes.Count; i++)
			{
				_researchController.FinishResearch(superpowerId, research.Subjects.Nodes[i].Id);
			}

			return "Research has been maxed out";
		}

		/// <summary>
		/// Same path as Research, but nodes of type SuperWeapon are skipped.
		/// </summary>
		private string ResearchCommon(string[] args)
		{
			var localPlayerIndex = _sessionStorage.Value.LocalPlayerIndex;
			var superpowerId = _sessionStorage.Value.Players[localPlayerIndex].Superpower.StaticData.SuperpowerId;
			var research = _researchStorage.FirstOrDefault(r => r.SuperpowerId == superpowerId);

			for (var i = 0; i < research.Subjects.Nodes.Count; i++)
			{
				if (research.Subjects.Nodes[i].Type != ResearchType.SuperWeapon)
				{
					_researchController.FinishResearch(superpowerId, research.Subjects.Nodes[i].Id);
				}
			}

			return "Research has been maxed out - except superweapons";
		}

		/// <summary>
		/// Needs one argument that bool.TryParse accepts, such as "true" or "False", and extra
		/// arguments are ignored. args is null when only the command word was typed, hence the null
		/// check.
		/// </summary>
		private string Freeze(string[] args)
		{
			if (args == null || args.Length < 1)
			{
				return "Argument missing";
			}

			if (!bool.TryParse(args[0], out bool toggle))
			{
				return "Invalid argument";
			}

			_botOverrides.Freeze = toggle;
			return "Bots are now " + (toggle ? "frozen" : "active");
		}

		private string Override(string[] args)
		{
			if (args == null || args.Length < 1)
			{
				return "Argument missing";
			}

			if (!bool.TryParse(args[0], out bool toggle))
			{
				return "Invalid argument";
			}

			_botOverrides.Override = toggle;
			return "Override is now " + (toggle ? "active" : "inactive");
		}

		/// <summary>
		/// Every argument, not just the first two, is looked up as a superpower name by exact match
		/// on StaticData.Name. The first unknown name returns before ForgeTreaty runs, so no
		/// partial treaty is made.
		/// </summary>
		private string Treaty(string[] args)
		{
			if (args == null || args.Length < 2)
			{
				return "Argument missing";
			}

			var powers = new List<ISuperpower>();
			for (var i = 0; i < args.Length; i++)
			{
				var powerName = args[i];
				var power = _powersStorage.FirstOrDefault(s => s.StaticData.Name == powerName);

				if (power == null)
				{
					return "No such power: <color=red>" + powerName + "</color>";
				}

				powers.Add(power);
			}

			_diplomacyCheats.ForgeTreaty(powers);
			return "Treaty forged";
		}

		/// <summary>
		/// Only args[0] is used; the power is found by exact name and marked not alive.
		/// </summary>
		private string Kill(string[] args)
		{
			if (args == null || args.Length < 1)
			{
				return "Argument missing";
			}

			string powerName = args[0];
			ISuperpower power = _powersStorage.FirstOrDefault(s => s.StaticData.Name == powerName);
			if (power == null)
			{
				return $"No such power: <color=red>{powerName}</color>";
			}

			power.IsAlive = false;
			return "Power killed.";
		}

		private string Turbo(string[] args)
		{
			if (args == null || args.Length < 1)
			{
				return "Argument missing";
			}

			if (!bool.TryParse(args[0], out bool toggle))
			{
				return "Invalid argument";
			}

			_gameActionCheats.Turbo = toggle;
			return $"Turbo is {(toggle? "on" : "off")}.";
		}

		/// <summary>
		/// Each call maxes non-superweapon research, then sends the opposite of the current dev
		/// state to turbo, freeze and override, and only afterwards flips _isDevMode. First call:
		/// the state is false, so all three get "true" and the reply reads on. The second call
		/// sends "false". research-s runs on both calls.
		/// </summary>
		private string DevMode(string[] args)
		{
			ExecuteCommand("research-s", new string[] { });
			ExecuteCommand("turbo", new string[] {_isDevMode ? "false" : "true"});
			ExecuteCommand("freeze", new string[] {_isDevMode ? "false" : "true"});
			ExecuteCommand("override", new string[] {_isDevMode ? "false" : "true"});
			_isDevMode = !_isDevMode;
			return $"Dev mode: {(_isDevMode ? "on" : "off")}";
		}

		/// <summary>
		/// Applies the ResearchCommon loop to every player in the session, not only the local one.
		/// Each player's superpower needs a research record.
		/// </summary>
		private string StarWars(string[] args)
		{
			foreach (IPlayer player in _sessionStorage.Value.Players)
			{
				var superpowerId = player.Superpower.StaticData.SuperpowerId;
				var research = _researchStorage.FirstOrDefault(r => r.SuperpowerId == superpowerId);

				for (var i = 0; i < research.Subjects.Nodes.Count; i++)
				{
					if (research.Subjects.Nodes[i].Type != ResearchType.SuperWeapon)
					{
						_researchController.FinishResearch(superpowerId, research.Subjects.Nodes[i].Id);
					}
				}
			}

			return
				"War! The Republic is crumbling under attacks by the ruthless Sith Lord, Count Dooku.\nThere are heroes on both sides. Evil is everywhere.";
		}

		/// <summary>
		/// After the flip, the optional logs UI is shown exactly when stealth is off.
		/// </summary>
		private string Stealth(string[] args)
		{
			_console.Stealth = !_console.Stealth;

			if (_logsUI != null)
			{
				_logsUI.gameObject.SetActive(!_console.Stealth);
			}

			return "Sneaky, sneaky!";
		}

		/// <summary>
		/// Mirrors Stealth, but it toggles the console's Disable flag instead.
		/// </summary>
		private string Disable(string[] args)
		{
			_console.Disable = !_console.Disable;

			if (_logsUI != null)
			{
				_logsUI.gameObject.SetActive(!_console.Disable);
			}

			return "OK";
			
		}

		/// <summary>
		/// The reply is picked from the value after the flip.
		/// </summary>
		private string Immortal(string[] args)
		{
			_countryCheats.Immortal = !_countryCheats.Immortal;
			return _countryCheats.Immortal ? "Non omnis moriar. Immortality ON" : "Memento mori. Immortality Off";
		}

		/// <summary>
		/// Blank or whitespace-only input is dropped without a reply. Any other input, unknown
		/// commands included, prints a line.
		/// </summary>
		private void OnInputEntered(string input)
		{
			if (TryParseInput(input, out string command, out string[] args))
			{
				string text = ExecuteCommand(command, args);
				_console.AddLine(text, Color.yellow);
			}
		}

		private static bool TryParseInput(string input, out string command, out string[] args)
		{
			if (string.IsNullOrWhiteSpace(input))
			{
				command = null;
				args = null;
				return false;
			}

			// Splitting on a single space keeps empty entries. "freeze  true" with two spaces
			// gives args of an empty string and "true", so Freeze answers "Invalid argument". A
			// leading space makes the command word empty, so it is reported as not registered.
			var split = input.Split(' ');
			command = split[0];
			args = null;

			if (split.Length > 1)
			{
				args = new string[split.Length - 1];
				Array.Copy(split, 1, args, 0, args.Length);
			}

			return true;
		}

		/// <summary>
		/// DevMode also calls this directly with its own argument arrays, bypassing TryParseInput.
		/// command must be non-null because ToLower is called on it.
		/// </summary>
		private string ExecuteCommand(string command, string[] args)
		{
			if (!_commands.TryGetValue(command.ToLower(), out CheatCommandData commandData))
			{
				return $"Command {command} is not registered";
			}

			return commandData.Handler(args);
		}
		
		/// <summary>
		/// The name is lower-cased before the duplicate check, so names differing only in case
		/// count as duplicates.
		/// </summary>
		private void AddCommand(string command, CheatCommandHandler handler, string description, string exampleUsage)
		{
			command = command.ToLower();
			if (_commands.ContainsKey(command))
			{
				BlindLog.Error($"Command {command} won't be added twice");
				return;
			}

			if (handler == null)
			{
				BlindLog.Error($"Cannot add command with null handler. Command was {command}");
				return;
			}
			
			_commands.Add(command, new CheatCommandData
			{
				Handler = handler,
				Description = description,
				ExampleUsage = exampleUsage,
			});
		}
	}
}
