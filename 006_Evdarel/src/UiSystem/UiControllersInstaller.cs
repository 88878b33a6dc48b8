/*
 * Registers UI screen controllers with the Zenject container and prepares each one when the
 * container creates it. The prefab list comes from the first UiSetup that matches the current
 * build. InstallBindings binds every prefab that carries an IUiController and hooks
 * OnControllerInstantiated. That callback swaps in per-controller transition instances and hides
 * the controller's canvas. The InstantTransition bound first serves as the shared fallback for
 * empty transition slots.
 */
using System;
using System.Collections.Generic;
using Evdarel.PlatformUtils;
using Evdarel.UiImplementation.Transitions;
using Evdarel.UiImplementation.Widgets;
using Evdarel.UiSystem.BaseTypes;
using Evdarel.Utilities.Logging;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace Evdarel.UiSystem
{
    public sealed class UiControllersInstaller : MonoInstaller
    {
        /// <summary>
        /// Checked in order, and the first entry whose ShouldUse is true supplies the windows; an
        /// empty list or no match throws.
        /// </summary>
        [SerializeField] private List<UiSetup> _setups;

        public override void InstallBindings()
        {
            // Bound as one shared instance, so every null transition slot in SetTransitions
            // resolves to the same object.
            Container.Bind<InstantTransition>().AsSingle();
            Container.Bind<DoomsdayClockProxy>().AsSingle();
            
            var windows = GetWindowsToRegister();
            for (int i = 0; i < windows.Count; i++)
            {
                GameObject window = windows[i];
                // The controller type found on the prefab becomes the binding's concrete type, so
                // it resolves both as itself and through its interfaces; AsCached keeps one
                // instance per binding.
                if (window.TryGetComponent(out IUiController controller))
                {
                    Container
                        .BindInterfacesAndSelfTo(controller.GetType())
                        .FromComponentInNewPrefab(window)
                        .AsCached()
                        .OnInstantiated(OnControllerInstantiated);
                }
                else
                {
                    BlindLog.Warning($"Screen doesn't contain a UiController! Skipping {window.name}");
                }
            }
        }

        private IReadOnlyList<GameObject> GetWindowsToRegister()
        {
            for (int i = 0; i < _setups.Count; i++)
            {
                var setup = _setups[i];
                if (setup.ShouldUse)
                {
                    return setup.WindowsToRegister;
                }
            }

            throw new ArgumentException("Found no UI setup for the current build configuration");
        }

        /// <summary>
        /// Transitions are replaced before the canvas is switched off, so each controller starts
        /// hidden with its own transitions.
        /// </summary>
        private void OnControllerInstantiated(InjectContext context, object controllerObject)
        {
            IUiController controller = (IUiController)controllerObject;
            SetTransitions(controller);
            controller.Canvas.gameObject.SetActive(false);
        }

        private void SetTransitions(IUiController controller)
        {
            var transitions = controller.GetDefaultTransitions();
            for (int i = 0; i < transitions.Length; i++)
            {
                // An empty slot gets the shared InstantTransition instead of a clone.
                if (transitions[i] == null)
                {
                    transitions[i] = Container.Resolve<InstantTransition>();
                    continue;
                }

                // A non-empty slot is cloned and then injected, so injection and any state it sets
                // land on the copy and not on the asset the prefab references.
                transitions[i] = Object.Instantiate(transitions[i]);
                Container.Inject(transitions[i]);
            }

            controller.SetDefaultTransitions(transitions);
        }

        [Serializable]
        private struct UiSetup
        {
            [SerializeField] private bool _useInEditor;
            [SerializeField] private PreprocessorSymbols _useWithSymbols;
            [SerializeField] private UiSettings _settings;

            /// <summary>
            /// In the editor only _useInEditor counts; in a build the setup applies when its symbol
            /// mask shares at least one bit with the current flags.
            /// </summary>
            public bool ShouldUse => UnityEngine.Application.isEditor
                ? _useInEditor
                : (Preprocessor.CurrentFlags & _useWithSymbols) != 0;

            public IReadOnlyList<GameObject> WindowsToRegister => _settings.WindowsToRegister;
        }
    }
}
