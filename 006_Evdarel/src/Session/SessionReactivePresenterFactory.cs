/*
 * Zenject factory type building SessionReactivePresenter instances from a SessionModel.
 */
using Ralvevik.MVRP.Presenter;

namespace Evdarel.Session
{
    public sealed class SessionReactivePresenterFactory : ReactivePresenterFactory<SessionModel, SessionReactivePresenter>
    {
    }
}
