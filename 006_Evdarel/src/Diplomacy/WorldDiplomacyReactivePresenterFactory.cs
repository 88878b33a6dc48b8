/*
 * Presenter factory pairing WorldDiplomacyModel with WorldDiplomacyReactivePresenter.
 */
using Ralvevik.MVRP.Presenter;

namespace Evdarel.Diplomacy {
    public sealed class WorldDiplomacyReactivePresenterFactory : ReactivePresenterFactory<WorldDiplomacyModel, WorldDiplomacyReactivePresenter> { }
}
