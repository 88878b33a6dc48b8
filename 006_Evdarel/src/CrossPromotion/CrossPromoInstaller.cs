/*
 * Binds all interfaces of NullStellarPromo to one shared instance, so IStellarPromo requests
 * receive the no-op promo.
 */
using UnityEngine;
using Zenject;

namespace Evdarel.CrossPromotion
{
    public sealed class CrossPromoInstaller : MonoInstaller
    {
        [SerializeField] private StellarPromo.Settings _stellarPromoSettings;
        
        public override void InstallBindings() => Container.BindInterfacesTo<NullStellarPromo>().AsSingle();
    }
}
