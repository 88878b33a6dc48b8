/*
 * Keeps the hotkey monitor's active group in step with the UI. The current window is applied at
 * construction and again on every WindowChanged event. The window ids Game, Pause, Research and
 * Diplomacy map to their groups, and any other id, including no window at all, maps to None.
 * Dispose removes the handler.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.UiSystem;
using Evdarel.UiSystem.BaseTypes;
using JetBrains.Annotations;

namespace Evdarel.Hotkeys
{
	[UsedImplicitly]
	public sealed class HotkeyGroupController : System.IDisposable
	{
		private readonly HotkeyMonitor _hotkeyMonitor;
		private readonly UiManager _uiManager;


		public HotkeyGroupController(HotkeyMonitor hotkeyMonitor, UiManager uiManager)
		{
			_hotkeyMonitor = hotkeyMonitor.AssertNotNull();
			_uiManager = uiManager;
			uiManager.WindowChanged += OnWindowChanged;
			OnWindowChanged(uiManager.CurrentWindow);
		}


		private void OnWindowChanged(IWindowController currentWindow)
		{
			// A null window gives a null id, which falls through to the default case.
			switch (currentWindow?.Id)
			{
				case "Game":
					_hotkeyMonitor.Group = HotkeyGroup.Game;
					break;
				case "Pause":
					_hotkeyMonitor.Group = HotkeyGroup.Pause;
					break;
				case "Research":
					_hotkeyMonitor.Group = HotkeyGroup.Research;
					break;
				case "Diplomacy":
					_hotkeyMonitor.Group = HotkeyGroup.Diplomacy;
					break;
				default:
					_hotkeyMonitor.Group = HotkeyGroup.None;
					break;
			}
		}

		public void Dispose()
		{
			_uiManager.WindowChanged -= OnWindowChanged;
		}
	}
}
