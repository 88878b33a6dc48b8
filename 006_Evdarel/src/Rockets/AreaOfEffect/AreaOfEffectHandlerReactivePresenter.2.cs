/*
 * Reactive presenter for an area-of-effect handler model. Its data-source binding is empty and
 * sealed, so neither it nor any subclass observes model changes.
 */
namespace Evdarel.Rockets.AreaOfEffect
{
	using JetBrains.Annotations;
	using Ralvevik.MVRP.Presenter;

	[UsedImplicitly]
	public class AreaOfEffectHandlerReactivePresenter : ReactivePresenter<AreaOfEffectHandlerModel>
	{
		protected sealed override void BindDataSourceImpl(AreaOfEffectHandlerModel model)
		{
		}

		public AreaOfEffectHandlerReactivePresenter(AreaOfEffectHandlerModel model) : base(model)
		{
		}
	}
}
