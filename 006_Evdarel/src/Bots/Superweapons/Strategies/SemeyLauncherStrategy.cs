/*
 * Configures the neighbour-based default aggressive strategy for the Semey launcher, taking the
 * impact radius from the offender data of its Semey_CHILD missile type; all evaluation comes from
 * the base class.
 */
using Ralvevik.MVRP.Storage;
using Evdarel.Countries.DamageSystem;
using Evdarel.Globe;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using JetBrains.Annotations;

namespace Evdarel.Bots.Superweapons.Strategies
{
    [UsedImplicitly]
    public sealed class SemeyLauncherStrategy : DefaultAggressiveSuperweaponStrategy
    {
        public SemeyLauncherStrategy(IOffendersRepository offendersRepository, IEntitiesStorage<INation> nationsStorage, IGlobeInfo globeInfo,
            IDamageDealer damageDealer)
            : base(WeaponType.SemeyLauncher, WeaponType.Semey_CHILD, offendersRepository, nationsStorage, globeInfo, damageDealer)
        {
        }
    }
}
