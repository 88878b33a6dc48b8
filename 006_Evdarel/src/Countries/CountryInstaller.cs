/*
 * Installs the generated country bindings from CountryInstallerBase, then registers the property
 * serialization factory used for ICountry.
 */
using Evdarel.Countries.Generated;
using Evdarel.Serialization;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Countries
{
    [UsedImplicitly]
    public sealed class CountryInstaller : Installer<CountryInstaller>
    {
        public override void InstallBindings()
        {
            CountryInstallerBase.Install(Container);
            
            Container.BindPropertySerializationFactory<CountryPropertySerializationFactory, ICountry>();
        }
    }
}
