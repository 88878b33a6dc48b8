/*
 * On each update, checks every configured key and, for any key pressed this frame, runs the
 * command registered for that action in the current Group. It joins the update loop on Initialize
 * and leaves it on Dispose. Commands are keyed by both action and group, so the same action can
 * run a different command in each group.
 */
using System.Collections.Generic;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Hotkeys
{
	[UsedImplicitly]
	public sealed class HotkeyMonitor : IUpdateable, IInitializable, System.IDisposable
	{
		private readonly HotkeyConfig _config;
		private readonly ILoopManager _loopManager;
		private readonly Dictionary<HotkeyActionGroup, ICommand> _commands;

		public int UpdatePriority => 0;
		public HotkeyGroup Group { get; set; }


		public HotkeyMonitor(HotkeyConfig config, ILoopManager loopManager)
		{
			_config = config.AssertNotNull();
			_loopManager = loopManager.AssertNotNull();
			_commands = new Dictionary<HotkeyActionGroup, ICommand>();
		}


		public void Initialize()
		{
			_loopManager.Subscribe(this);
		}

		public void Dispose()
		{
			_loopManager.Unsubscribe(this);
		}

		public void RegisterCommand(HotkeyAction action, HotkeyGroup hotkeyGroup, ICommand command)
		{
			// Registering the same action and group again replaces the previous command.
			_commands[new HotkeyActionGroup(action, hotkeyGroup)] = command;
		}

		public void UnregisterCommand(HotkeyAction action, HotkeyGroup hotkeyGroup)
		{
			 _commands.Remove(new HotkeyActionGroup(action, hotkeyGroup));
		}
		
		public void OnUpdate(float deltaTime)
		{
			for (int i = 0; i < _config.Bindings.Count; i++)
			{
				if (Input.GetKeyDown(_config.Bindings[i]))
				{
					// The loop index is the action's integer value, matching HotkeyConfig's array
					// layout.
					PerformAction((HotkeyAction)i);
				}
			}
		}

		private void PerformAction(HotkeyAction hotkeyAction)
		{
			if (_commands.TryGetValue(new HotkeyActionGroup(hotkeyAction, Group), out ICommand command))
			{
				command.Execute();
			}
		}
	}
}
