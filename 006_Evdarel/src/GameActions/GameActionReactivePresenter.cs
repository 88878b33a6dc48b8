/*
 * Reactive presenter for a GameActionModel whose own binding step is empty.
 */
using Ralvevik.MVRP.Presenter;
using JetBrains.Annotations;

namespace Evdarel.GameActions
{
    [UsedImplicitly]
    public class GameActionReactivePresenter : ReactivePresenter<GameActionModel>
    {
        protected override void BindDataSourceImpl(GameActionModel model)
        {
        }

        public GameActionReactivePresenter(GameActionModel model)
            : base(model)
        { }
    }
}
