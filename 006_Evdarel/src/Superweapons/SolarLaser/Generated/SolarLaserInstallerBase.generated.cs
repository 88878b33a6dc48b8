/*
 * Zenject bindings for the solar laser. They bind a model factory taking Int32, ISuperpower and
 * Vector3, and expose it under two interfaces via FromResolve, so both resolve to that same bound
 * factory. They also bind a presenter factory and one shared storage bound to all its interfaces.
 */
using System;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Serialization;
using Evdarel.Superpowers;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.SolarLaser.Generated
{
    public class SolarLaserInstallerBase : Installer<SolarLaserInstallerBase>
    {
        public override void InstallBindings()
        {
            this.Container.BindFactory<Int32, ISuperpower, Vector3, SolarLaserModel, SolarLaserFactory>();
            Container.Bind<IModelFactory<ISolarLaser, ISuperpower, Vector3>>().To<SolarLaserFactory>().FromResolve();
            Container.Bind<ISerializableModelFactory>().To<SolarLaserFactory>().FromResolve();
            this.Container.BindFactory<SolarLaserModel, SolarLaserReactivePresenter,
                SolarLaserReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<SolarLaserStorage>().AsSingle();
        }
    }
}
