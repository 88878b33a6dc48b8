/*
 * Reactive presenter for ability models; its binding step is empty, so it adds nothing beyond what
 * the base presenter does.
 */
using Ralvevik.MVRP.Presenter;
using JetBrains.Annotations;

namespace Evdarel.Ability
{
    [UsedImplicitly]
    public class AbilityReactivePresenter : ReactivePresenter<AbilityModel>
    {
        protected override void BindDataSourceImpl(AbilityModel model)
        {
        }

        public AbilityReactivePresenter(AbilityModel model) : base(model)
        {
        }
    }
}
