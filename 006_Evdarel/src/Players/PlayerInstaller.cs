// ReSharper disable All

using Evdarel.Serialization;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Players
{
    /// <summary>
    /// Zenject installer for <see cref="PlayerModel"/> entity.
    /// </summary>
    [UsedImplicitly]
    public sealed class PlayerInstaller : Installer<PlayerInstaller> 
    {
        public override void InstallBindings()
        {
            // Installs the generated entity bindings, then the IPlayer property serialization
            // factory.
            Generated.PlayerInstallerBase.Install(Container);
            Container.BindPropertySerializationFactory<PlayerPropertySerializationFactory, IPlayer>();
        }
    }
}
