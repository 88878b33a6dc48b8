/*
 * Holds the current key for every hotkey action in an array indexed by the action's integer value.
 * The array is seeded from the default bind map and can be reset to it on demand. Bindings can be
 * changed per action, searched by key, and saved or loaded as one "Action Key" text line per
 * action.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Hotkeys
{
	[UsedImplicitly]
	public sealed class HotkeyConfig
	{
		private readonly HotkeyAction[] _allActions;
		private readonly IHotkeyBindMap _defaultBinding;
		private readonly KeyCode[] _bindings;

		public IReadOnlyList<KeyCode> Bindings => _bindings;


		public HotkeyConfig(IHotkeyBindMap defaultBind)
		{
			_defaultBinding = defaultBind.AssertNotNull();
			_allActions = (HotkeyAction[]) Enum.GetValues(typeof(HotkeyAction));
			// One slot per enum value; indexing by (int)action relies on the values running from 0
			// to Length-1.
			_bindings = new KeyCode[_allActions.Length];
			ResetBinds();
		}


		public void ResetBinds()
		{
			for (int i = 0; i < _allActions.Length; i++)
			{
				// Actions missing from the default map are left unbound as None.
				_bindings[i] = KeyCode.None;
			}

			for (int i = 0; i < _defaultBinding.Bindings.Count; i++)
			{
				HotkeyBind bind = _defaultBinding.Bindings[i];
				// If the map lists the same action twice, the later entry overwrites the earlier
				// one.
				_bindings[(int) bind.Action] = bind.Key;
			}
		}

		public bool ContainsKey(KeyCode code)
		{
			for (int i = 0; i < _bindings.Length; i++)
			{
				if (_bindings[i] == code)
				{
					return true;
				}
			}

			return false;
		}

		public KeyCode GetBindingForAction(HotkeyAction action)
		{
			return _bindings[(int) action];
		}

		public void RebindAction(HotkeyAction action, KeyCode key)
		{
			_bindings[(int) action] = key;
		}

		public string Serialize()
		{
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < _bindings.Length; ++i)
			{
				// Each line holds the action name and the key name separated by a space, e.g.
				// "Attack Space".
				builder.AppendLine($"{(HotkeyAction) i} {_bindings[i]}");
			}

			return builder.ToString();
		}

		public void Deserialize(string data)
		{
			using (StringReader reader = new StringReader(data))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					// Lines that fail to parse are logged and skipped, which leaves that action's
					// current key unchanged.
					string[] action = line.Split(' ');

					if (!Enum.TryParse(action[0], out HotkeyAction hotkey))
					{
						BlindLog.Warning("Couldn't deserialize action in line: " + line);
						continue;
					}

					if (!Enum.TryParse(action[1], out KeyCode key))
					{
						BlindLog.Warning("Couldn't deserialize key in line: " + line);
						continue;
					}

					_bindings[(int) hotkey] = key;
				}
			}
		}
	}
}
