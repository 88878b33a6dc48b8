/*
 * Zenject installer asset that binds SteamClient once, created eagerly, under its interfaces. It
 * passes the serialized app id to the constructor and supplies the mapping only when injecting
 * into SteamClient.
 */
using Evdarel.TelleTo.Scripts.Achievements.Platform;
using UnityEngine;
using Zenject;

namespace Evdarel.Steam
{
    [CreateAssetMenu(fileName = "SteamInstaller", menuName = "FS/Steam/Installer")]
    public sealed class SteamInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private uint _appId;
        [SerializeField] private PlatformAchievementsMapping _achievementsMapping;
        
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<SteamClient>()
                .AsSingle()
                .WithArguments(_appId)
                .NonLazy();

            Container.BindInstance(_achievementsMapping)
                .WhenInjectedInto<SteamClient>();
        }
    }
}
