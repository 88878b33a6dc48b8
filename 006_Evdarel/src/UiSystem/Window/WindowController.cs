using Evdarel.UiSystem.BaseTypes;
using JetBrains.Annotations;
using Ralvevik.BlindUtilities.DebugUtilities;
using UnityEngine;
using Zenject;

namespace Evdarel.UiSystem.Window
{
    /// <summary>
    /// Base of every window. The stack flags come from the prefab unless the properties passed on
    /// open suppress them.
    /// </summary>
    public abstract class WindowController : UiControllerBase, IWindowController
    {
        [SerializeField] private bool _hideOnForegroundLost = true;
        [SerializeField] private bool _isPopup;
        [SerializeField] private WindowShowBehaviour _windowShowBehaviour;

        private IWindowProperties _overrides;

        protected UiManager UiManager { get; private set; }

        public bool HideOnForegroundLost => _overrides?.HideOnForegroundLost ?? _hideOnForegroundLost;
        public bool IsPopup => _overrides?.IsPopup ?? _isPopup;
        public WindowShowBehaviour WindowShowBehaviour => _overrides?.WindowQueueShowBehaviour ?? _windowShowBehaviour;

        [Inject, UsedImplicitly]
        private void InjectUiManager(UiManager uiManager)
        {
            UiManager = uiManager.AssertNotNull(nameof(InjectUiManager));
            UiManager.WindowChanged += OnWindowChanged;
            NotifyUiDestroyed += _ => UiManager.WindowChanged -= OnWindowChanged;
        }

        public void SetSortingOrder(int sortingOrder)
        {
            Canvas.sortingOrder = sortingOrder;
        }

        public virtual void Close()
        {
            UiManager.CloseWindow(Id);
        }

        /// <summary>
        /// Opens the other window on top, so closing it comes back here.
        /// </summary>
        public void GoToWindow(string windowId)
        {
            UiManager.OpenWindow(windowId);
        }

        /// <summary>
        /// Runs each time the window stack changes with this window on top.
        /// </summary>
        protected virtual void OnHierarchyChanged()
        {
        }

        protected override void SetProperties(IUiProperties properties)
        {
            var windowProperties = properties as IWindowProperties;
            _overrides = windowProperties != null && windowProperties.SuppressPrefabProperties ? windowProperties : null;
        }

        private void OnWindowChanged(IWindowController current)
        {
            if (ReferenceEquals(current, this))
            {
                OnHierarchyChanged();
            }
        }
    }
}
