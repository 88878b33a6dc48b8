/*
 * Reactive presenter for an area-of-effect model. Its data-source binding is empty but can be
 * overridden, so it observes no model changes unless a subclass binds them.
 */
namespace Evdarel.Rockets.AreaOfEffect
{
	using System;
	using UniRx;
	using JetBrains.Annotations;
	using Ralvevik.MVRP.Presenter;
	using UnityEngine;
	using Object = UnityEngine.Object;

	[UsedImplicitly]
	public class AreaOfEffectReactivePresenter : ReactivePresenter<AreaOfEffectModel>
	{
		protected override void BindDataSourceImpl(AreaOfEffectModel model)
		{
		}

		public AreaOfEffectReactivePresenter(AreaOfEffectModel model) : base(model)
		{
		}
	}
}
