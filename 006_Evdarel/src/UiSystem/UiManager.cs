/*
 * Init, run on injection, finds or creates both layers and forwards window changes; every access
 * through Windows or Groups runs RegisterBoundControllers first. Ids are tried as windows first,
 * and anything else goes to the groups. The Register and Unregister methods use the layer fields
 * directly, so they do not trigger the bound-controller pass and need Init to have run.
 */
using System;
using System.Collections.Generic;
using Evdarel.UiSystem.BaseTypes;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using Ralvevik.BlindUtilities.DebugUtilities;
using UnityEngine;
using Zenject;

namespace Evdarel.UiSystem
{
    /// <summary>
    /// Root of the UI prefab. Registers every window and group the container has bound (see
    /// UiControllersInstaller) on Initialize, or on first use if that comes earlier, and routes
    /// ids to the window stack or the groups.
    /// </summary>
    public sealed class UiManager : MonoBehaviour, IUiRegistry, IUiVisibilityManager, IWindowVisibilityManager,
        IGroupVisibilityManager, IInitializable
    {
        /// <summary>
        /// Null until Init; while it is null the registration pass is skipped.
        /// </summary>
        private DiContainer _container;
        private WindowLayer _windows;
        private GroupLayer _groups;
        /// <summary>
        /// Set once the pass has started and never cleared, so bound controllers register only
        /// once.
        /// </summary>
        private bool _registered;

        public event Action<IWindowController> WindowChanged;

        public IWindowController CurrentWindow => Windows.Current;

        /// <summary>
        /// Any use through this property registers bound controllers first, so ids resolve even
        /// before Initialize runs.
        /// </summary>
        private WindowLayer Windows
        {
            get
            {
                RegisterBoundControllers();
                return _windows;
            }
        }

        private GroupLayer Groups
        {
            get
            {
                RegisterBoundControllers();
                return _groups;
            }
        }

        [Inject, UsedImplicitly]
        private void Init(DiContainer container)
        {
            _container = container.AssertNotNull(nameof(Init));
            _windows = FindOrCreateLayer<WindowLayer>("Windows");
            _groups = FindOrCreateLayer<GroupLayer>("Groups");
            _windows.Initialize();
            _groups.Initialize();
            // Window changes from the layer are raised again as this manager's WindowChanged.
            _windows.WindowChanged += window => WindowChanged?.Invoke(window);
        }

        public void Initialize()
        {
            // Does nothing if first use already ran the pass.
            RegisterBoundControllers();
        }

        public void RegisterUi(IUiController controller)
        {
            // Case order decides: a controller that is both a window and a group registers as a
            // window only.
            switch (controller)
            {
                case IWindowController window:
                    RegisterWindow(window);
                    break;
                case IGroupController group:
                    RegisterGroup(group);
                    break;
                default:
                    BlindLog.Error($"Ui controller {controller.Id} is neither a window nor a group");
                    break;
            }
        }

        public void RegisterGroup<TGroup>(TGroup controller) where TGroup : IGroupController => _groups.RegisterUi(controller);
        public void UnregisterGroup<TGroup>(TGroup controller) where TGroup : IGroupController => _groups.UnregisterUi(controller);
        public void RegisterWindow<TWindow>(TWindow controller) where TWindow : IWindowController => _windows.RegisterUi(controller);
        public void UnregisterWindow<TWindow>(TWindow controller) where TWindow : IWindowController => _windows.UnregisterUi(controller);

        /// <summary>
        /// Both layers are asked, so the id may name either.
        /// </summary>
        public bool IsUiRegistered(string uiId) => Windows.IsUiRegistered(uiId) || Groups.IsUiRegistered(uiId);

        public void ShowUi(string uiId)
        {
            if (Windows.IsUiRegistered(uiId))
            {
                Windows.Show(uiId);
            }
            else
            {
                // An id that is not a registered window goes to the groups without a check.
                Groups.Show(uiId);
            }
        }

        public void HideUi(string uiId)
        {
            if (Windows.IsUiRegistered(uiId))
            {
                Windows.Hide(uiId, true);
            }
            else
            {
                Groups.Hide(uiId, true);
            }
        }

        public void HideAll()
        {
            CloseAllWindows();
            HideAllGroups();
        }

        public void OpenWindow<T>(string windowId, T properties) where T : IWindowProperties
        {
            // Null properties fall back to the plain Show, so no properties are passed.
            if (properties == null)
            {
                Windows.Show(windowId);
            }
            else
            {
                Windows.Show(windowId, properties);
            }
        }

        public void OpenWindow(string windowId) => Windows.Show(windowId);
        public void CloseWindow(string windowId) => Windows.Hide(windowId, true);
        public void CloseCurrentWindow() => Windows.CloseCurrent();
        public void CloseAllWindows() => Windows.HideAll(true);
        public IWindowController GetWindow(string id) => Windows.Get(id);

        public void ShowGroup<T>(string groupId, T properties) where T : IGroupProperties => Groups.Show(groupId, properties);
        public void ShowGroup(string groupId) => Groups.Show(groupId);
        public void HideGroup(string groupId) => Groups.Hide(groupId, true);
        public bool IsGroupOpen(string groupId) => Groups.IsOpen(groupId);
        public void HideAllGroups() => Groups.HideAll(true);

        /// <summary>
        /// The flag is set first, so a controller that uses this manager while it is being created
        /// does not start a second pass.
        /// </summary>
        private void RegisterBoundControllers()
        {
            // A call before Init returns without setting the flag, so a later call still
            // registers.
            if (_registered || _container == null)
            {
                return;
            }

            _registered = true;
            // Resolving a List collects every IUiController bound in the container; if none are
            // bound, nothing registers.
            var controllers = _container.Resolve<List<IUiController>>();
            for (int i = 0; i < controllers.Count; i++)
            {
                RegisterUi(controllers[i]);
            }
        }

        private T FindOrCreateLayer<T>(string layerName) where T : Component
        {
            // Passing true includes inactive children, so a disabled layer in the prefab is still
            // reused.
            var layer = GetComponentInChildren<T>(true);
            if (layer != null)
            {
                return layer;
            }

            var layerObject = new GameObject(layerName);
            // Passing false keeps the new layer's local transform at defaults under this object.
            layerObject.transform.SetParent(transform, false);
            return layerObject.AddComponent<T>();
        }
    }
}
