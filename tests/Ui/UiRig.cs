using System.Reflection;
using Evdarel.UiImplementation.Transitions;
using Evdarel.UiSystem;
using Evdarel.UiSystem.BaseTypes;
using UnityEngine;
using Zenject;

namespace Tests.Ui
{
    /// <summary>The UI as Bootstrap builds it: the UiManager from its prefab (UiInstaller) and each screen prefab bound
    /// as UiControllersInstaller binds it, starting hidden with instant transitions.</summary>
    internal static class UiRig
    {
        public static UiManager Build(DiContainer container, params GameObject[] screens)
        {
            container.Bind<InstantTransition>().AsSingle();
            foreach (var screen in screens)
            {
                container.BindInterfacesAndSelfTo(screen.GetComponent<IUiController>().GetType())
                    .FromComponentInNewPrefab(screen).AsCached()
                    .OnInstantiated((_, o) =>
                    {
                        var controller = (IUiController)o;
                        var transitions = controller.GetDefaultTransitions();
                        for (int i = 0; i < transitions.Length; i++)
                            transitions[i] ??= container.Resolve<InstantTransition>();
                        controller.Canvas.gameObject.SetActive(false);
                    });
            }

            container.BindInterfacesAndSelfTo<UiManager>().FromComponentInNewPrefab(Prefab<UiManager>("Ui", "{}")).AsSingle();
            var manager = container.Resolve<UiManager>();
            manager.Initialize();
            return manager;
        }

        /// <summary>A prefab (kept under an inactive root) with T on its root and these design fields.</summary>
        public static GameObject Prefab<T>(string name, string json) where T : Component
        {
            var root = new GameObject("prefabs");
            root.SetActive(false);
            var prefab = new GameObject(name);
            prefab.transform.SetParent(root.transform, false);
            JsonUtility.FromJsonOverwrite(json, prefab.AddComponent<T>());
            return prefab;
        }

        /// <summary>Runs a scene installer with these design fields on the container, as its scene context would.</summary>
        public static DiContainer Install<T>(DiContainer container, params (string field, object value)[] fields) where T : MonoInstaller
        {
            var installer = new GameObject(typeof(T).Name).AddComponent<T>();
            foreach (var (field, value) in fields)
                Set(installer, field, value);
            container.Inject(installer);
            installer.InstallBindings();
            return container;
        }

        public static void Set(object target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
        }
    }
}
