/*
 * Presenter for PlayerModel whose BindDataSourceImpl override is empty, so it binds no model data
 * itself.
 */
using Ralvevik.MVRP.Presenter;
using JetBrains.Annotations;

namespace Evdarel.Players
{
    [UsedImplicitly]
    public class PlayerReactivePresenter : ReactivePresenter<PlayerModel>
    {
        public PlayerReactivePresenter(PlayerModel model) : base(model) { }

        protected override void BindDataSourceImpl(PlayerModel model) {}
    }
}
