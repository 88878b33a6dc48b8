/*
 * Value key pairing a hotkey action with the group it applies in; two keys are equal only when
 * both fields match.
 */
using System;

namespace Evdarel.Hotkeys
{
	public readonly struct HotkeyActionGroup : IEquatable<HotkeyActionGroup>
	{
		public readonly HotkeyAction Action;
		public readonly HotkeyGroup Group;


		public HotkeyActionGroup(HotkeyAction action, HotkeyGroup hotkeyGroup)
		{
			Action = action;
			Group = hotkeyGroup;
		}


		public bool Equals(HotkeyActionGroup other)
		{
			return Action == other.Action && Group == other.Group;
		}

		public override bool Equals(object obj)
		{
			return obj is HotkeyActionGroup other && Equals(other);
		}

		public override int GetHashCode()
		{
			// Example: action 2 and group 1 give 2 * 397 = 794, and 794 ^ 1 = 795.
			return ((int) Action * 397) ^ (int) Group;
		}
	}
}
