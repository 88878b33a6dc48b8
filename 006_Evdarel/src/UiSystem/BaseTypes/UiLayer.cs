/*
 * Keeps a registry of UI controllers keyed by their Id and routes show and hide requests by id to
 * the abstract methods a concrete layer implements. Initialize must run before any other call,
 * because it creates the dictionary. A registered controller is reparented through SetUiParent
 * when it has a Transform. It leaves the registry on its own when it raises NotifyUiDestroyed.
 * Unknown or duplicate ids are logged as errors and otherwise ignored.
 */
using System.Collections.Generic;
using Evdarel.Utilities.Logging;
using UnityEngine;

namespace Evdarel.UiSystem.BaseTypes
{
    public abstract class UiLayer<TUiController> : MonoBehaviour where TUiController: IUiController
    {
        protected Dictionary<string, TUiController> RegisteredUis;

        protected abstract void ShowUi(TUiController uiController);
        protected abstract void ShowUi<TProperties>(TUiController uiController, TProperties properties) where TProperties : IUiProperties;
        protected abstract void HideUi(TUiController uiController, bool withAnimation);
        
        public abstract void SetUiParent(IUiController controller);

        public virtual void Initialize()
        {
            RegisteredUis = new Dictionary<string, TUiController>();
        }
        
        public void RegisterUi(TUiController controller)
        {
            // A second controller with the same Id is rejected, and the first one stays
            // registered.
            if (RegisteredUis.ContainsKey(controller.Id))
            {
                BlindLog.Error($"Screen controller with id: {controller.Id} already registered");
                return;
            }
            
            ProcessUiRegister(controller);
        }

        public void UnregisterUi(TUiController controller)
        {
            if (RegisteredUis.ContainsKey(controller.Id))
            {
                ProcessUiUnregister(controller);
                return;
            }
            
            BlindLog.Error($"Ui controller with id: {controller.Id} not registered");
        }
        
        public void Show(string uiId)
        {
            if (RegisteredUis.TryGetValue(uiId, out var controller))
            {
                ShowUi(controller);
                return;
            }

            BlindLog.Error($"Ui controller with id: {uiId} not registered");
        }
        
        public void Show<TProperties>(string uiId, TProperties properties) where TProperties : IUiProperties
        {
            if (RegisteredUis.TryGetValue(uiId, out var controller))
            {
                ShowUi(controller, properties);
                return;
            }

            BlindLog.Error($"Ui controller with id: {uiId} not registered");
        }

        public void Hide(string uiId, bool withAnimation)
        {
            if (RegisteredUis.TryGetValue(uiId, out var controller))
            {
                HideUi(controller, withAnimation);
                return;
            }

            BlindLog.Error($"Ui controller with id: {uiId} not registered");
        }
        
        public bool IsUiRegistered(string uiId)
        {
            return RegisteredUis.ContainsKey(uiId);
        }

        public virtual void HideAll(bool animate)
        {
            foreach (var kvp in RegisteredUis)
            {
                // Hides each controller through its own Hide rather than through HideUi; layers
                // that override this method can add their own handling.
                kvp.Value.Hide(animate);
            }
        }
        
        protected virtual void ProcessUiRegister(TUiController controller)
        {
            RegisteredUis.Add(controller.Id, controller);
            controller.NotifyUiDestroyed += OnUiDestroyed;
            
            // A controller without a Transform is still registered but is not reparented.
            if (controller.Transform != null)
            {
                SetUiParent(controller);
            }
        }

        protected virtual void ProcessUiUnregister(TUiController controller)
        {
            // The handler is removed before the entry, so a later destroy event from this
            // controller no longer reaches the layer.
            controller.NotifyUiDestroyed -= OnUiDestroyed;
            RegisteredUis.Remove(controller.Id);
        }

        private void OnUiDestroyed(IUiController controller)
        {
            // Ids that are empty or already gone are ignored, so a controller unregistered earlier
            // is not unregistered twice or logged as missing.
            if (!string.IsNullOrEmpty(controller.Id) && RegisteredUis.ContainsKey(controller.Id))
            {
                UnregisterUi((TUiController)controller);
            }
        }
    }
}
