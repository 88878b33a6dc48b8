/*
 * Stores player options in Unity PlayerPrefs and keeps no cached state: every getter reads its key
 * and every setter writes it, so each value is whatever is stored when it is accessed. Each getter
 * supplies a default for a missing key: 0.5 for both volumes, 1 for zoom and VSync, and an empty
 * string for hotkeys. Booleans are stored as the integers 1 and 0.
 */
using Ralvevik.MVRP;
using Evdarel.Data.PersistentData.Managers;
using UnityEngine;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Data.PersistentData
{
    public class PlayerPrefsOptionsContainer : IOptionsContainer
    {
        private const string MUSIC_KEY = "MUSIC_VOLUME";
        private const string MASTER_KEY = "MASTER_VOLUME";
        private const string ZOOM_KEY = "ZOOM";
        private const string ANALYTICS_KEY = "ANALYTICS";
        private const string VSYNC_KEY = "VSYNC";
        private const string HOTKEYS_KEY = "HOTKEYS";
        private const string SCREEN_WIDTH_KEY = "SCREEN_WIDTH";
        private const string SCREEN_HEIGHT_KEY = "SCREEN_HEIGHT";
        private const string RESOLUTION_SET_KEY = "RESOLUTION_SET";

        public float MusicVolume 
        {
            get => PlayerPrefs.GetFloat(MUSIC_KEY, 0.5f);
            set => PlayerPrefs.SetFloat(MUSIC_KEY, value);
        }
        public float MasterVolume
        {
            get => PlayerPrefs.GetFloat(MASTER_KEY, 0.5f);
            set => PlayerPrefs.SetFloat(MASTER_KEY, value);
        }
        public float ZoomLevel
        {
            get => PlayerPrefs.GetFloat(ZOOM_KEY, 1f);
            set => PlayerPrefs.SetFloat(ZOOM_KEY, value);
        }
        /// <summary>
        /// Reads true only for a stored 1; a missing key defaults to 1, so analytics start on, and
        /// any other stored integer reads as false.
        /// </summary>
        public bool AnalyticsActive
        {
            get => PlayerPrefs.GetInt(ANALYTICS_KEY, 1) == 1;
            set => PlayerPrefs.SetInt(ANALYTICS_KEY, value ? 1 : 0);
        }

        public int VSync 
        {
            get => PlayerPrefs.GetInt(VSYNC_KEY, 1);
            set => PlayerPrefs.SetInt(VSYNC_KEY, value);
        }
        public string Hotkeys 
        {
            get => PlayerPrefs.GetString(HOTKEYS_KEY, string.Empty);
            set => PlayerPrefs.SetString(HOTKEYS_KEY, value);
        }

        /// <summary>
        /// A missing key falls back to Screen.width at the time of the read, so before anything is
        /// saved this reports the current window width; ScreenHeight does the same with
        /// Screen.height.
        /// </summary>
        public int ScreenWidth
        {
            get => PlayerPrefs.GetInt(SCREEN_WIDTH_KEY, Screen.width);
            set => PlayerPrefs.SetInt(SCREEN_WIDTH_KEY, value);
        }

        public int ScreenHeight
        {
            get => PlayerPrefs.GetInt(SCREEN_HEIGHT_KEY, Screen.height);
            set => PlayerPrefs.SetInt(SCREEN_HEIGHT_KEY, value);
        }
        
        /// <summary>
        /// Defaults to true when unset and uses the same 1/0 encoding as AnalyticsActive.
        /// </summary>
        public bool FinishedSettingResolution
        {
            get => PlayerPrefs.GetInt(RESOLUTION_SET_KEY, 1) == 1;
            set => PlayerPrefs.SetInt(RESOLUTION_SET_KEY, value ? 1 : 0);
        }
    }
}
