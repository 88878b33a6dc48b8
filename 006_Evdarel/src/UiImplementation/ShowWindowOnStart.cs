/*
 * Opens the first window a tenth of a second after start: the intro window until it has played,
 * then the window whose id is set on this component. Whether the intro has played is read from the
 * injected IntroWindow, which sets the flag when it leaves.
 */
using System.Collections;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.UiImplementation.Windows;
using Evdarel.UiSystem;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.UiImplementation
{
    public class ShowWindowOnStart : MonoBehaviour
    {
        [SerializeField] private string _mainWindowId;

        private UiManager _uiManager;
        private IntroWindow _introWindow;

        [Inject, UsedImplicitly]
        private void Init(UiManager uiManager, IntroWindow introWindow)
        {
            _introWindow = introWindow;
            _uiManager = uiManager.AssertNotNull(nameof(Init));
        }

        private IEnumerator Start()
        {
            yield return new WaitForSeconds(0.1f);
            _uiManager.OpenWindow(_introWindow.IntroPlayed ? _mainWindowId : _introWindow.Id);
        }
    }
}
