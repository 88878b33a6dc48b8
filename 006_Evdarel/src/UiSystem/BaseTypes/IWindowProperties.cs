/*
 * Settings passed when showing a window, mirroring IWindowController's flags; the show behaviour
 * is named WindowQueueShowBehaviour here.
 */
using Evdarel.UiSystem.Window;

namespace Evdarel.UiSystem.BaseTypes
{
    public interface IWindowProperties : IUiProperties
    {
        WindowShowBehaviour WindowQueueShowBehaviour { get; set; }
        bool HideOnForegroundLost { get; set; }
        bool IsPopup { get; set; }
        bool SuppressPrefabProperties { get; set; }
    }
}
