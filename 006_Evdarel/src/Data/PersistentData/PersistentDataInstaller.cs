/*
 * Registers the persistence services with Zenject: file IO rooted at Unity's persistent data path,
 * JSON conversion, the syncer, the three container managers and the legacy migration pieces.
 */
using Evdarel.Data.PersistentData.IO;
using Evdarel.Data.PersistentData.Converters;
using Evdarel.Data.PersistentData.Managers;
using Evdarel.Data.PersistentData.Migration;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Data.PersistentData {
    [UsedImplicitly]
    public sealed class PersistentDataInstaller : Installer<PersistentDataInstaller> {
        public override void InstallBindings() {
            BindIO();
            BindCore();
            BindManagers();
            BindMigration();
        }

        private void BindIO() {
            Container.Bind<IPersistentDataIO>().To<FileIO>().AsSingle().WithArguments(UnityEngine.Application.persistentDataPath);
        }

        private void BindCore() {
            Container.Bind<IPersistentDataConverter>().To<JsonConverter>().AsSingle();
            // BindInterfacesAndSelfTo exposes the single syncer instance under its own type and
            // under each interface it implements, including IAsyncInitializable and IDisposable.
            Container.BindInterfacesAndSelfTo<PersistentDataSyncer>().AsSingle();
        }

        private void BindManagers() {
            Container.BindInterfacesAndSelfTo<ProgressionDataManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<GameSaveDataManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<TutorialProgressDataManager>().AsSingle();

            // Rebinding each manager to the base type with FromResolve reuses the same singleton,
            // so the syncer's PersistentDataManager[] gets exactly the instances the rest of the
            // code receives.
            Container.Bind<PersistentDataManager>().To<ProgressionDataManager>().FromResolve();
            Container.Bind<PersistentDataManager>().To<GameSaveDataManager>().FromResolve();
            Container.Bind<PersistentDataManager>().To<TutorialProgressDataManager>().FromResolve();
        }

        /// <summary>
        /// The lock binding below is limited by WhenInjectedInto, so only LegacyMigrationManager
        /// receives this file-based IMigrationLock and its path.
        /// </summary>
        private void BindMigration() {
            // Bound only under its own type, so code must request LegacyMigrationManager directly
            // rather than through IAsyncInitializable.
            Container.Bind<LegacyMigrationManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<LegacyDataAccess>().AsSingle();

            //Setting lock file under legacy migration to not process file io api change in stable version right away (only after it is released and legacy managers will be removed)
            Container.BindInterfacesTo<FileMigrationLock>().AsSingle()
                .WithArguments(System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, ".legacyMigrationLock"))
                .WhenInjectedInto<LegacyMigrationManager>();
        }
    }
}
