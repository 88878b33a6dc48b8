/*
 * Singleton storage for the session model, using the injected SessionReactivePresenterFactory for
 * presenters.
 */
using Ralvevik.MVRP.Storage;

namespace Evdarel.Session
{
    public class SessionStorage : SingletonEntityStorage<ISession, SessionModel, SessionReactivePresenter>
    {
        public SessionStorage(SessionReactivePresenterFactory presenterFactory) : base(presenterFactory)
        {}
    }
}
