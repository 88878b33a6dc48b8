/*
 * Wraps Unity's Screen and Display APIs for the options window. It lists the distinct supported
 * resolutions, reports the current one, steps through the list from a given resolution, and
 * applies a new size while keeping the fullscreen state. Resolutions are compared by width and
 * height only, so entries that differ only in refresh rate count as the same.
 */
namespace Evdarel.Options
{
    using System.Collections.Generic;
    using UnityEngine;
    using Utilities.Logging;

    public sealed class ResolutionManager
    {
        public List<Resolution> GetPossibleResolutions()
        {
            var resolutions = Screen.resolutions;
            // Screen.resolutions is sorted lowest first, so modes with the same size but different
            // refresh rates sit next to each other. Comparing each mode with the last one kept
            // drops the repeats. The array must not be empty.
            var result = new List<Resolution> {resolutions[0]};
            
            for (var i = 1; i < resolutions.Length; i++)
            {
                if (ResolutionEquals(resolutions[i], result[result.Count - 1]))
                {
                    continue;
                }
                
                result.Add(resolutions[i]);
            }

            return result;
        }

        public Resolution GetCurrentResolution()
        {
            // In fullscreen, the current mode is returned. In a window, Screen.currentResolution
            // is the desktop mode, so the main display's rendering size is used instead, paired
            // with the desktop refresh rate.
            if (Screen.fullScreen)
            {
                return Screen.currentResolution;
            }

            var display = Display.main;
            
            return new Resolution
            {
                width = display.renderingWidth,
                height = display.renderingHeight,
                refreshRate = Screen.currentResolution.refreshRate
            };
        }

        public Resolution GetResolutionInDistance(Resolution resolution, int distance)
        {
            var possible = GetPossibleResolutions();
            var currentIndex = -1;
            
            for (var i = 0; i < possible.Count; i++)
            {
                if (!ResolutionEquals(possible[i], resolution))
                {
                    continue;
                }

                currentIndex = i;
                break;
            }

            // If the starting resolution is not listed, an error is logged and the last, largest
            // entry is returned without stepping.
            if (currentIndex < 0)
            {
                BlindLog.Error($"couldnt find resoluton: {resolution.width}:{resolution.height}");
                return possible[possible.Count - 1];
            }

            // Clamped at both ends. For example, with four entries and the current one at index 3,
            // a distance of +1 stays on index 3.
            var nextIndex = Mathf.Clamp(currentIndex + distance, 0, possible.Count - 1);
            
            return possible[nextIndex];
        }

        public void SetResolution(Resolution resolution)
        {
            // Keeps the current fullscreen state and passes only width and height, so the refresh
            // rate is left to Unity.
            Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
        }

        private bool ResolutionEquals(Resolution a, Resolution b)
        {
            return a.width  == b.width
                && a.height == b.height;
        }

        public bool IsResolutionCurrent(Resolution resolution)
        {
            var current = GetCurrentResolution();

            return ResolutionEquals(resolution, current);
        }
    }
}
