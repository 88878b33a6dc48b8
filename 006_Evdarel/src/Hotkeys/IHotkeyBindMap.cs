/*
 * Exposes the configured hotkey bindings as a read-only list.
 */
using System.Collections.Generic;

namespace Evdarel.Hotkeys
{
    public interface IHotkeyBindMap
    {
        IReadOnlyList<HotkeyBind> Bindings { get; }
    }
}
