/*
 * Zenject factory type that creates an ability presenter for a given ability model.
 */
using Ralvevik.MVRP.Presenter;

namespace Evdarel.Superpowers.Abilities
{
	public sealed class SuperpowerAbilitiesReactivePresenterFactory : ReactivePresenterFactory<SuperpowerAbilitiesModel, SuperpowerAbilitiesReactivePresenter> { }
}
