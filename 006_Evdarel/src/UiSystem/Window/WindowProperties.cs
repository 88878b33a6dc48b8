/*
 * Per-open window settings that a caller can pass when showing a window. WindowController uses the
 * stack flags, and WindowLayer uses WindowQueueShowBehaviour, only when SuppressPrefabProperties
 * is true; otherwise both read the prefab's serialized values.
 */
using System;
using Evdarel.UiSystem.BaseTypes;
using UnityEngine;

namespace Evdarel.UiSystem.Window
{
    [Serializable]
    public class WindowProperties : IWindowProperties
    {
        [SerializeField] private WindowShowBehaviour _windowQueueShowBehaviour;
        /// <summary>
        /// Defaults to true, the same default as the prefab flag in WindowController.
        /// </summary>
        [SerializeField] private bool _hideOnForegroundLost = true;
        [SerializeField] private bool _isPopup;
        [SerializeField] private bool _suppressPrefabProperties;

        public WindowProperties()
        {
        }

        /// <summary>
        /// Queue behaviour keeps its default and suppression stays off, so these two flags override
        /// the prefab only once SuppressPrefabProperties is set.
        /// </summary>
        public WindowProperties(bool hideOnForegroundLost, bool isPopup)
        {
            _hideOnForegroundLost = hideOnForegroundLost;
            _isPopup = isPopup;
        }

        public WindowShowBehaviour WindowQueueShowBehaviour
        {
            get => _windowQueueShowBehaviour;
            set => _windowQueueShowBehaviour = value;
        }

        public bool HideOnForegroundLost
        {
            get => _hideOnForegroundLost;
            set => _hideOnForegroundLost = value;
        }

        public bool IsPopup
        {
            get => _isPopup;
            set => _isPopup = value;
        }

        public bool SuppressPrefabProperties
        {
            get => _suppressPrefabProperties;
            set => _suppressPrefabProperties = value;
        }
    }
}
