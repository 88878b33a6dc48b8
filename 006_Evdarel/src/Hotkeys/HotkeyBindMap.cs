/*
 * Editor-created asset holding the default key-to-action bindings, exposed read-only through
 * IHotkeyBindMap.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evdarel.Hotkeys
{
	[CreateAssetMenu(menuName = "FS/Hotkey Bind")]
	public sealed class HotkeyBindMap : ScriptableObject, IHotkeyBindMap
	{
		[SerializeField] private HotkeyBind[] _bindings;

		public IReadOnlyList<HotkeyBind> Bindings => _bindings;
	}
}
