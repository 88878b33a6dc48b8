/*
 * Registers the superpower research factory in three roles: Zenject factory, generic model factory
 * and serializable model factory. It also registers a presenter factory and one shared storage
 * bound to all its interfaces.
 */
using Zenject;

namespace Evdarel.Research.Generated
{
	public class SuperpowerResearchInstallerBase : Installer<SuperpowerResearchInstallerBase>
	{
	    public override void InstallBindings()
	    {
	        Container.BindFactory<int, int, SuperpowerResearchModel, SuperpowerResearchFactory>();
	        // FromResolve reuses the SuperpowerResearchFactory binding above instead of creating a
	        // second factory.
	        Container.Bind<Ralvevik.MVRP.Model.IModelFactory<ISuperpowerResearch, int>>().To<SuperpowerResearchFactory>().FromResolve();
	        Container.Bind<Ralvevik.MVRP.Serialization.ISerializableModelFactory>().To<SuperpowerResearchFactory>().FromResolve();
	        Container.BindFactory<SuperpowerResearchModel, SuperpowerResearchReactivePresenter, SuperpowerResearchReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<SuperpowerResearchStorage>().AsSingle();
	    }
	}
}
