/*
 * Model factory for the session, handing the session entity storage to its ModelFactory base.
 */
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Session
{
    public class SessionFactory : ModelFactory<ISession, SessionModel>
    {
        public SessionFactory(IEntitiesStorage<ISession> storage) : base(storage) { }
    }
}
