/*
 * Zenject installer for the session singleton. It binds a factory that builds SessionModel from an
 * int id and exposes it as the session model factory. It also binds a presenter factory, and
 * SessionStorage as the single session storage.
 */
using Zenject;

namespace Evdarel.Session.Generated
{
    public class SessionInstallerBase : Installer<SessionInstallerBase>
    {
        public override void InstallBindings()
        {
            // Model Bindings
            Container.BindFactory<int, SessionModel, SessionFactory>();
            Container.Bind<Ralvevik.MVRP.Model.IModelFactory<ISession>>().To<SessionFactory>().FromResolve();

            Container.BindFactory<SessionModel, SessionReactivePresenter, SessionReactivePresenterFactory>();
            
            // Storage Bindings
            Container.Bind<Ralvevik.MVRP.Storage.ISingletonStorage<ISession>>().To<SessionStorage>().AsSingle();
            
            // These FromResolve chains make IEntitiesStorage, IStorage and IDisposable all resolve
            // to that one SessionStorage instance.
            Container.Bind<Ralvevik.MVRP.Storage.IEntitiesStorage<ISession>>().To<Ralvevik.MVRP.Storage.ISingletonStorage<ISession>>().FromResolve();
            Container.Bind(typeof(Ralvevik.MVRP.Storage.IStorage), typeof(System.IDisposable)).To<Ralvevik.MVRP.Storage.IEntitiesStorage<ISession>>().FromResolve();
        }
    }
}
