/*
 * Zenject installer for the bootstrap scene that registers the app-wide services. These are
 * logging, main-thread and coroutine dispatch, time and pause control, update managers,
 * addressable loading, data, session, serialization, progression, scene loading and tutorial. The
 * logger is bound first, then everything else. NonLazy bindings are built as soon as the container
 * starts rather than on first request. That is how ApplicationController,
 * BootstrapAsyncInitializer and the send-logs UI come into being without any class asking for
 * them.
 */
using System.Collections.Generic;
using Ralvevik.AddressableHandles;
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.BlindTime.TimeControl;
using Ralvevik.BlindTime.Update.Managers;
using Evdarel.AsyncLoading;
using Evdarel.Data;
using Evdarel.Data.PersistentData;
using Evdarel.Development.Logging;
using Evdarel.Progression;
using Evdarel.Rockets;
using Evdarel.Serialization;
using Evdarel.SceneSystem;
using Evdarel.Session.Generated;
using Evdarel.Superpowers;
using Evdarel.Superweapons;
using Evdarel.Tutorial;
using Evdarel.Utilities;
using Evdarel.Utilities.Logging;
using Evdarel.Utilities.Logging.Input;
using Evdarel.Utilities.Logging.Output;
using UnityEngine;
using Zenject;

namespace Evdarel.Application
{
    public class BootstrapInstaller : MonoInstaller
    {
        [SerializeField] private SuperpowersInfo _superpowers = default;
        [SerializeField] private List<TextAsset> _staticData = default;
        [SerializeField] private GameObject _sendLogsPrefab;

        public override void InstallBindings()
        {
            InstallLogger();

            Container.BindInterfacesAndSelfTo<RuntimeMainThreadDispatcher>().AsSingle();

            // The coroutine dispatcher is created as a component on its own new GameObject, since
            // Unity coroutines need a MonoBehaviour host.
            Container.BindInterfacesAndSelfTo<CoroutineDispatcher>().FromNewComponentOnNewGameObject().AsSingle();
            Container.BindInterfacesAndSelfTo<ApplicationController>().AsSingle().NonLazy();

            Container.Bind<ITimeManager>().To<TimeManager>().AsSingle();
            Container.Bind<IPause>().To<PauseManager>().AsSingle();

            Container.BindInterfacesAndSelfTo<UpdateManager>().AsSingle().NonLazy();
            // One LateUpdateManager instance serves as IPausable, as IDisposable and as its
            // concrete type.
            Container.Bind<IPausable, System.IDisposable, LateUpdateManager>().To<LateUpdateManager>().AsSingle();

            Container.Bind<IAddressableLoader>().To<AddressableLoader>().AsSingle().NonLazy();
            // Reference-counted storage for addressable GameObjects, constructed with the extra
            // argument 0f.
            Container.Bind<IAddressableStorage<GameObject>>().To<RefCountAddressableStorage<GameObject>>().AsSingle()
                .WithArguments(0f);

            // The superpower data assigned in the inspector is bound as that existing instance,
            // through its interfaces only.
            Container.BindInterfacesTo<SuperpowersInfo>().FromInstance(_superpowers).AsSingle();
            Container.Bind<MVRPZenjectTrick>().AsSingle();

            Container.BindInterfacesAndSelfTo<BootstrapAsyncInitializer>().AsSingle().NonLazy();

            // The superweapon provider receives WeaponTypeUtility.Superweapons as a constructor
            // argument.
            Container.BindInterfacesTo<DefaultSuperweaponsProvider>().AsSingle().WithArguments(WeaponTypeUtility.Superweapons);

            DataRepositoryInstaller.Install(Container, _staticData);
            PersistentDataInstaller.Install(Container);
            SessionInstallerBase.Install(Container);
            SerializationInstaller.Install(Container);
            ProgressionInstaller.Install(Container);
            
            Container.BindInterfacesTo<SceneLoader>().AsSingle();
            Container.BindInterfacesAndSelfTo<AppSceneManager>().AsSingle();
            // One SceneLoadingFacade singleton is exposed both as itself and as
            // ISceneLoadingFacade.
            Container.Bind<SceneLoadingFacade, ISceneLoadingFacade>().To<SceneLoadingFacade>().AsSingle();
            // FromResolve reuses that same facade, and the WhenInjectedInto conditions hand
            // ISceneEventsReceiver only to AppSceneManager and SessionReactivePresenter.
            Container.Bind<ISceneEventsReceiver>().To<SceneLoadingFacade>().FromResolve().WhenInjectedInto<AppSceneManager>();
            Container.Bind<ISceneEventsReceiver>().To<SceneLoadingFacade>().FromResolve().WhenInjectedInto<Session.SessionReactivePresenter>();
                  
            Container.BindInterfacesAndSelfTo<TutorialController>().AsSingle();
            // The send-logs button, shown and hidden with the cheats console (CheatsHandler).
            Container.Bind<SendLogsUI>().FromComponentInNewPrefab(_sendLogsPrefab).AsSingle().NonLazy();
        }

        private void InstallLogger()
        {
            // The log file name joins product name, platform and launch time to the minute with "
            // - ", ends in .html and sits under persistentDataPath.
            var fileName = new System.Text.StringBuilder();
            fileName.Append(UnityEngine.Application.productName).Append(" - ");
            fileName.Append(UnityEngine.Application.platform).Append(" - ");
            fileName.Append($"{System.DateTime.Now:yyy-MM-dd_HH_mm}").Append(".html");
            var logFilePath = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, fileName.ToString());

            // File and share outputs get the same path, and the same two instances go into both
            // output arrays, so every route writes one file.
            ILogOutput fileOutput = new HtmlLogOutput(logFilePath);
            ILogOutput share = new ShareLogOutput(logFilePath);


            ILogOutput[] mainOutputs = new ILogOutput[]
            {
                new UnityLogOutput(), 
                fileOutput,
                share,
            };

            // Unity's own log messages go to file and share but not to UnityLogOutput, so they are
            // not written back to the Unity console.
            ILogOutput[] consoleOutput = new ILogOutput[]
            {
                fileOutput,
                share
            };


            // Logger at Normal severity; each log input is mapped to the array of outputs it
            // feeds.
            Container.BindInterfacesAndSelfTo<EvdarelLogger>().AsSingle()
                .WithArguments(LogSeverity.Normal, new Dictionary<ILogInput, ILogOutput[]>
                {
                    { BlindLog.Input, mainOutputs },
                    { new UnityLogInput(), consoleOutput },
                });
        }
    }
}
