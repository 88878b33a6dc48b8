/*
 * Serializable pairing of a keyboard key with the hotkey action it triggers.
 */
using System;
using UnityEngine;

namespace Evdarel.Hotkeys
{
	[Serializable]
	public struct HotkeyBind
	{
		public KeyCode Key;
		public HotkeyAction Action;


		public HotkeyBind(KeyCode key, HotkeyAction action)
		{
			Key = key;
			Action = action;
		}
	}
}
