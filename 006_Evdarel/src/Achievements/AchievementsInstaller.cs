/*
 * Wires the achievement services into the dependency container. It binds the database asset, the
 * unlock checker, the unlock and list services, and UI object pools parented under this installer.
 * It then creates the platform achievements manager eagerly.
 */
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

using Evdarel.Achievements.UI;
using Evdarel.Achievements.Unlocks;
using Evdarel.Superpowers.View;
using Evdarel.Superweapons;

namespace Evdarel.Achievements
{
    [UsedImplicitly]
    public class AchievementsInstaller : MonoInstaller<AchievementsInstaller>
    {
        [SerializeField] private AchievementUIItem _achievementItemPrefab = null;
        [SerializeField] private AchievementHeader _achievementHeaderPrefab = null;
        [SerializeField] private AchievementDatabase _achievementDatabase = null;
        [SerializeField] private SuperpowerAchievementItem _superpowerAchievementItemPrefab = null;
        [SerializeField] private SuperweaponsBindingsRepository _superweaponsBindingsRepository = null;
        
        public override void InstallBindings()
        {
            // The serialized database asset is the single IAchievementsDatabase instance that the
            // checker and managers receive.
            Container.Bind<IAchievementsDatabase>().FromInstance(_achievementDatabase);
            Container.Bind<AchievementUnlockChecker>().AsSingle();
            Container.BindInterfacesAndSelfTo<UnlocksInfo>().AsSingle();
            Container.BindInterfacesTo<AchievementsListProvider>().AsSingle();
            Container.BindInterfacesTo<SuperpowerAchievementsProvider>().AsSingle();
            Container.BindInterfacesTo<UnlocksManager>().AsSingle();
            Container.BindMemoryPool<AchievementHeader, AchievementHeader.Pool>().WithInitialSize(5)
                .FromComponentInNewPrefab(_achievementHeaderPrefab).UnderTransform(transform);
            // The item pool starts with one entry per achievement description. This reads the
            // database asset while bindings are installed, so the asset must be assigned by then.
            Container.BindMemoryPool<AchievementUIItem, AchievementUIItem.Pool>().WithInitialSize(_achievementDatabase.Descriptions.Count)
                .FromComponentInNewPrefab(_achievementItemPrefab).UnderTransform(transform);
            Container.BindMemoryPool<SuperpowerAchievementItem, SuperpowerAchievementItem.Pool>().WithInitialSize(5)
                .FromComponentInNewPrefab(_superpowerAchievementItemPrefab).UnderTransform(transform);
            Container.BindInstance(_superweaponsBindingsRepository);
            // NonLazy makes the container create this manager during installation. Its base
            // constructor then subscribes to progression data updates even if nothing requests the
            // manager.
            Container.BindInterfacesAndSelfTo<PlatformAchievementsManager>().AsSingle().NonLazy();
        }
    }
}
