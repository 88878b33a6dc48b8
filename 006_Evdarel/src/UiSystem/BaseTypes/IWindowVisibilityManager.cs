/*
 * Opens and closes windows by id, with or without window properties. It looks windows up by id,
 * exposes the current window, and raises WindowChanged with an IWindowController argument.
 */
using System;

namespace Evdarel.UiSystem.BaseTypes
{
    public interface IWindowVisibilityManager
    {
        void OpenWindow<T>(string windowId, T properties) where T : IWindowProperties;
        void OpenWindow(string windowId);
        void CloseWindow(string windowId);
        void CloseCurrentWindow();
        void CloseAllWindows();

        IWindowController GetWindow(string id);

        IWindowController CurrentWindow { get; }

        event Action<IWindowController> WindowChanged;
    }
}
