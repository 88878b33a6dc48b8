/*
 * Registers the Trident types with the Zenject container: a factory building TridentModel from id,
 * owner, target and game action, a presenter factory, and one shared TridentStorage.
 */
using Zenject;
using Evdarel.Superpowers;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;
using Ralvevik.MVRP.Presenter;
using UnityEngine;
using Evdarel.GameActions;

namespace Evdarel.Superweapons.Trident.Generated
{
public class TridentInstallerBase : Installer<TridentInstallerBase>
{

	public override void InstallBindings()
	{
		Container
			.BindFactory<int, ISuperpower, Vector3, IGameAction,TridentModel, TridentFactory>();

		// FromResolve reuses the TridentFactory bound above, so the generic and serializable
		// factory interfaces share that one instance.
		Container
			.Bind<IModelFactory<ITrident, ISuperpower, Vector3, IGameAction>>()
			.To<TridentFactory>()
			.FromResolve();

		Container
			.Bind<ISerializableModelFactory>()
			.To<TridentFactory>()
			.FromResolve();
		Container
			.BindFactory<TridentModel, TridentReactivePresenter, TridentReactivePresenterFactory>();

		Container.BindInterfacesAndSelfTo<TridentStorage>().AsSingle();
	}
}
}
