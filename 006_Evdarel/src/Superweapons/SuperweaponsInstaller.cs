/*
 * Zenject installer that registers the superweapon controllers as singletons, along with the
 * factories and view dependencies each weapon needs. Controllers bound with
 * BindInterfacesAndSelfTo can fill SuperweaponControllerProvider's ISuperweaponController array.
 * Generated installer bases run first for Trident, SolarLaser, IronDome and Semey, and KaliStorm's
 * runs later. Conditional bindings limit each Animator or component lookup to the one view type
 * that needs it.
 */
using Evdarel.Rockets.Offenders;
using Evdarel.Rockets.View;
using Evdarel.Superweapons.IronDome;
using Evdarel.Superweapons.IronDome.Generated;
using Evdarel.Superweapons.KaliStorm;
using Evdarel.Superweapons.KaliStorm.Generated;
using Evdarel.Superweapons.SemeyLauncher;
using Evdarel.Superweapons.SemeyLauncher.Generated;
using Evdarel.Superweapons.SolarLaser;
using Evdarel.Superweapons.SolarLaser.Generated;
using Evdarel.Superweapons.Trident;
using Evdarel.Superweapons.Trident.Generated;
using Evdarel.Superweapons.Views;
using JetBrains.Annotations;
using UnityEngine;
using Ralvevik.BlindTime.Update.Managers;
using Zenject;

namespace Evdarel.Superweapons
{
	[UsedImplicitly]
	public sealed class SuperweaponsInstaller : Installer<SuperweaponsInstaller>
	{
		public override void InstallBindings()
		{
			TridentInstallerBase.Install(Container);
			SolarLaserInstallerBase.Install(Container);
			IronDomeInstallerBase.Install(Container);
			SemeyInstallerBase.Install(Container);

			// The order of these singleton bindings does not matter. Zenject builds the provider's
			// array from all ISuperweaponController bindings when the provider is created.
			Container.BindInterfacesAndSelfTo<SuperweaponControllerProvider>().AsSingle();
			Container.BindInterfacesAndSelfTo<TsarController>().AsSingle();
			Container.BindInterfacesAndSelfTo<DirtyBombController>().AsSingle();
			Container.BindInterfacesAndSelfTo<CobaltBombController>().AsSingle();

			Container.BindInterfacesAndSelfTo<StealthBomberController>().AsSingle();
			Container.BindInterfacesAndSelfTo<HypersonicController>().AsSingle();
			Container.BindInterfacesAndSelfTo<DamascusBurnerController>().AsSingle();
			Container.BindInterfacesAndSelfTo<InfiltratorController>().AsSingle();
            Container.BindInterfacesAndSelfTo<SemeyLauncherController>().AsSingle();

			Container.BindInterfacesAndSelfTo<IronDomeController>().AsSingle();
			Container.BindInterfacesAndSelfTo<KaliStormController>().AsSingle();
			Container.BindInterfacesAndSelfTo<TridentController>().AsSingle();
			Container.BindInterfacesAndSelfTo<SolarLaserController>().AsSingle();

			// IronDome
			Container.BindFactory<IIronDome, IronDomeHandler, IronDomeHandler.Factory>();

			// SamAnimator is taken from the children of SamView. Its Animator is taken from the
			// same GameObject as the SamAnimator component.
			Container.Bind<SamAnimator>().FromComponentInChildren().WhenInjectedInto<SamView>();
			Container.Bind<Animator>().FromComponentSibling().WhenInjectedInto<SamAnimator>();

			Container.BindFactory<IronDomeShootCommand, IronDomeShootCommand.Factory>().AsSingle();

			// FromComponentsInChildren supplies every IronDomeTrail found under the view, injected
			// as a collection.
			Container.Bind<IronDomeTrail>().FromComponentsInChildren().WhenInjectedInto<IronDomeView>();

			// KaliStorm
			KaliStormInstallerBase.Install(Container);
			// KaliStormHandler factories take an InitData parameter, while the other handler
			// factories here take the weapon's interface.
			Container.BindFactory<KaliStormHandler.InitData,
				KaliStormHandler, KaliStormHandler.Factory>();

			// Infiltrator
			Container.BindInterfacesAndSelfTo<OffenderSubReactivePresenterProvider>().AsSingle();
			Container.BindInterfacesAndSelfTo<InfiltratorReactivePresenter>().AsSingle();

			// StealthBomber
			Container
				.BindFactory<IOffender, RocketView, StealthBomberPresenter,
					StealthBomberPresenter.Factory>()
				.AsSingle();

			// HitPointsPresenter
			Container
				.BindFactory<IOffender, RocketView, HitPointsPresenter, HitPointsPresenter.Factory
				>()
				.AsSingle();

			// Trident
			Container.BindFactory<ITrident, TridentHandler, TridentHandler.Factory>();
			// One selector instance is shared by everything that injects it, including all Trident
			// handlers.
			Container.Bind<TridentStrikeSitesSelector>().AsSingle();

			// SolarLaser
			Container.BindFactory<ISolarLaser, SolarLaserHandler, SolarLaserHandler.Factory>();

			// One rule serves both SolarLaserView and SolarLaserMoveAnimation, and each gets an
			// Animator from its children.
			Container.Bind<Animator>().FromComponentInChildren()
				.WhenInjectedInto(typeof(SolarLaserView), typeof(SolarLaserMoveAnimation));

			// SEMEY
			Container.BindInterfacesAndSelfTo<Animator>()
				.FromComponentInChildren()
				.WhenInjectedInto<SemeyView>();

			// FromResolve reuses the container's existing LateUpdateManager binding instead of
			// creating a new one. Only SemeyView receives it as its ILoopManager.
			Container.Bind<ILoopManager>().To<LateUpdateManager>().FromResolve()
				.WhenInjectedInto<SemeyView>();
		}
	}
}
