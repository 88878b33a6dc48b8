/*
 * Maps a hotkey option name to its HotkeyAction. Each name matches its enum member except
 * "Defend", which maps to QuickDefend; any other string, including null, throws
 * ArgumentOutOfRangeException.
 */
using System;

namespace Evdarel.Hotkeys
{
	public static class HotkeyActionExtensions
	{
		public static HotkeyAction ToHotkeyAction(this string option)
		{
			switch (option)
			{
				case "Attack":
					return HotkeyAction.Attack;
				case "Expand":
					return HotkeyAction.Expand;
				case "BuildCruise":
					return HotkeyAction.BuildCruise;
				case "BuildIRBM":
					return HotkeyAction.BuildIRBM;
				case "BuildICBM":
					return HotkeyAction.BuildICBM;
				case "Deconstruct":
					return HotkeyAction.Deconstruct;
				case "Research":
					return HotkeyAction.Research;
				case "Defend":
					return HotkeyAction.QuickDefend;
				default:
					throw new ArgumentOutOfRangeException(nameof(option), option, null);
			}
		}
	}
}
