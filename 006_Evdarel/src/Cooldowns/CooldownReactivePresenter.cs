/*
 * Reactive presenter for cooldown models; it binds no data source, so it adds no view behaviour.
 */
using Ralvevik.MVRP.Presenter;
using JetBrains.Annotations;

namespace Evdarel.Cooldowns
{
	[UsedImplicitly]
	public class CooldownReactivePresenter : ReactivePresenter<CooldownModel>
	{
		public CooldownReactivePresenter(CooldownModel model) : base(model) { }

		protected override void BindDataSourceImpl(CooldownModel model) { }
	}
}
