/*
 * Declares the presenter factory that pairs grudge models with their reactive presenters, adding
 * nothing to its base.
 */
using Evdarel.Superpowers;
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Model;
using UnityEngine;

namespace Evdarel.Bots.Grudges
{
	public sealed class GrudgeReactivePresenterFactory : ReactivePresenterFactory<GrudgeModel, GrudgeReactivePresenter>
	{

	}
}
