// Stand-in for Zenject's SceneContext: the per-scene container, its installers, scene injection and lifecycle.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    /// <summary>
    /// Placed by the host in each scene with its installers and parent container. Awake: builds the container (a child
    /// of ParentContainer), runs the installers, resolves the NonLazy bindings and the local IInitializable/IDisposable
    /// ones, and injects the MonoBehaviours the scene held (inactive ones too). IInitializable.Initialize runs once the
    /// scene's other Awakes are done (when its load completes, else at Start); IDisposable.Dispose on destroy.
    /// </summary>
    [DefaultExecutionOrder(-9999)]
    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();
        public List<ScriptableObjectInstaller> ScriptableObjectInstallers = new List<ScriptableObjectInstaller>();
        public DiContainer ParentContainer;

        private bool _initialized;

        public DiContainer Container { get; private set; }

        private void Awake()
        {
            // Taken before installing, so objects the container creates are not injected twice.
            var roots = new List<GameObject>();
            gameObject.scene.GetRootGameObjects(roots);
            var behaviours = new List<MonoBehaviour>();
            foreach (var root in roots)
            {
                behaviours.AddRange(root.GetComponentsInChildren<MonoBehaviour>(true));
            }

            Container = new DiContainer(ParentContainer) { ContextObject = gameObject };
            foreach (var installer in Installers)
            {
                if (installer == null) continue;
                Container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (var installer in ScriptableObjectInstallers)
            {
                if (installer == null) continue;
                Container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (var behaviour in behaviours)
            {
                if (behaviour != this && !(behaviour is MonoInstaller))
                {
                    Container.QueueForInject(behaviour);
                }
            }
            Container.ResolveRoots();
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene == gameObject.scene)
            {
                Initialize();
            }
        }

        private void Start() => Initialize();

        private void Initialize()
        {
            if (_initialized) return;
            _initialized = true;
            SceneManager.sceneLoaded -= OnSceneLoaded;
            try
            {
                Container.InitializeAll();
            }
            catch (System.Exception e)
            {
                // As in Unity, a failing Initialize is logged and stops the rest, not the scene load.
                Debug.LogException(e);
            }
        }

        private void OnDestroy()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            Container?.DisposeAll();
        }
    }
}
