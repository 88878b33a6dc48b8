/*
 * Player options with get and set: volumes, zoom, analytics, vsync as an int, hotkeys as one
 * string, screen size and a flag for finished resolution setup.
 */
namespace Evdarel.Data.PersistentData
{
    public interface IOptionsContainer
    {
        float MusicVolume { get; set; }
        float MasterVolume { get; set; }
        float ZoomLevel { get; set; }
        bool AnalyticsActive { get; set; }
        int VSync { get; set; }
        string Hotkeys { get; set; }
        int ScreenWidth { get; set; }
        int ScreenHeight { get; set; }
        bool FinishedSettingResolution { get; set; }
    }
}
