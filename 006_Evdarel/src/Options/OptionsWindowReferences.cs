/*
 * Holds the widgets of one variant of the options layout. OptionsWindow can then keep a mobile set
 * and a PC set and use whichever is active through the same properties. Any text field may be left
 * unassigned; OptionsWindow checks each one for null before writing to it.
 */
namespace Evdarel.Options
{
    using System;
    using UnityEngine;
    using TMPro;

    public class OptionsWindowReferences : MonoBehaviour
    {
        [SerializeField] private OptionsBar _musicBar;
        [SerializeField] private OptionsBar _masterBar;
        [SerializeField] private OptionsBar _zoomBar;

        [SerializeField] private TextMeshProUGUI _analyticsText;
        [SerializeField] private TextMeshProUGUI _resolutionText;
        [SerializeField] private TextMeshProUGUI _fullscreenText;
        [SerializeField] private TextMeshProUGUI _qualityText;
        [SerializeField] private TextMeshProUGUI _vsyncText;
        
        /// <summary>
        /// Root objects of this variant. Destroy and SetActive act on each of these objects rather
        /// than on this component itself.
        /// </summary>
        [SerializeField] private GameObject[] _parents;

        public OptionsBar MusicBar => _musicBar;
        public OptionsBar MasterBar => _masterBar;
        public OptionsBar ZoomBar => _zoomBar;

        public TextMeshProUGUI AnalyticsText => _analyticsText;
        public TextMeshProUGUI ResolutionText => _resolutionText;
        public TextMeshProUGUI FullscreenText => _fullscreenText;
        public TextMeshProUGUI QualityText => _qualityText;
        public TextMeshProUGUI VsyncText => _vsyncText;

        /// <summary>
        /// Destroys each listed root. Calling SetActive on this set afterwards would touch
        /// destroyed objects.
        /// </summary>
        public void Destroy()
        {
            for (int i = 0; i < _parents.Length; i++)
            {
                UnityEngine.Object.Destroy(_parents[i]);
            }
        }

        public void SetActive(bool isActive)
        {
            for (int i = 0; i < _parents.Length; i++)
            {
                _parents[i].SetActive(isActive);
            }
        }
    }
    
    /// <summary>
    /// Pairs a quality level index with its localized label. OptionsWindow takes the first entry
    /// whose Level matches the applied level, so every level in its quality range needs an entry.
    /// </summary>
    [Serializable]
    internal struct QualityLevelMapping
    {
        [SerializeField] private int _level;
        [SerializeField] private I2.Loc.LocalizedString _text;

        public int Level => _level;
        public I2.Loc.LocalizedString Text => _text;
    }
}
