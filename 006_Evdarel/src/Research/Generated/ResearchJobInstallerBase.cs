/*
 * Registers the research job factory in three roles: Zenject factory, generic model factory and
 * serializable model factory. It also registers a presenter factory and one shared job storage
 * bound to all its interfaces.
 */
using Zenject;

namespace Evdarel.Research.Generated
{
	public class ResearchJobInstallerBase : Installer<ResearchJobInstallerBase>
	{
	    public override void InstallBindings()
	    {
	        Container.BindFactory<int, Evdarel.GameActions.IGameAction, string, int, ResearchJobModel, ResearchJobFactory>();
	        // FromResolve reuses the ResearchJobFactory binding above instead of creating a second
	        // factory.
	        Container.Bind<Ralvevik.MVRP.Model.IModelFactory<IResearchJob, Evdarel.GameActions.IGameAction, string, int>>().To<ResearchJobFactory>().FromResolve();
	        Container.Bind<Ralvevik.MVRP.Serialization.ISerializableModelFactory>().To<ResearchJobFactory>().FromResolve();
	        Container.BindFactory<ResearchJobModel, ResearchJobReactivePresenter, ResearchJobReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<ResearchJobStorage>().AsSingle();
	    }
	}
}
