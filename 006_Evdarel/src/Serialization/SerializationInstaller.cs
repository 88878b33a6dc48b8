/*
 * Registers the serialization helper as one shared instance under all its interfaces, so the
 * container disposes it, and creates the save request at install time.
 */
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Serialization
{
    [UsedImplicitly]
    public sealed class SerializationInstaller : Installer<SerializationInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<SerializationUtility>().AsSingle();
            Container.Bind<SerializationRequest>().AsSingle().NonLazy();
        }
    }
}
