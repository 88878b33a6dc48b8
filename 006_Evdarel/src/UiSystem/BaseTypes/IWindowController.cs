/*
 * A UI controller for a window, exposing its popup and foreground-loss flags, its show behaviour
 * and a settable sorting order.
 */
using Evdarel.UiSystem.Window;
using UnityEngine;

namespace Evdarel.UiSystem.BaseTypes
{
    public interface IWindowController : IUiController
    {
        bool HideOnForegroundLost { get; }
        bool IsPopup { get; }
        WindowShowBehaviour WindowShowBehaviour { get; }
        void SetSortingOrder(int sortingOrder);
    }
}
