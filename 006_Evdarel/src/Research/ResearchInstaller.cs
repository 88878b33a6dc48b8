/*
 * Registers the research bindings in the Zenject container. It runs the generated job and
 * superpower-research installers, then binds ResearchLibrary as transient and ResearchController
 * as one non-lazy singleton so its storage subscriptions exist from startup. It also binds the
 * ResearchCommand factory, the effects repository and the blackboard factory.
 */
using Evdarel.Research.Data;
using Evdarel.Research.Effects;
using Evdarel.Research.Generated;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Research
{
    [UsedImplicitly]
    public class ResearchInstaller : Installer<ResearchInstaller>
    {
        public override void InstallBindings()
        {
            ResearchJobInstallerBase.Install(Container);
            SuperpowerResearchInstallerBase.Install(Container);
            
            Container.BindInterfacesAndSelfTo<ResearchLibrary>().AsTransient();
            Container.BindInterfacesAndSelfTo<ResearchController>().AsSingle().NonLazy();
            
            Container.BindFactory<ResearchCommand, ResearchCommand.Factory>().AsSingle();
            
            Container.BindInterfacesAndSelfTo<ResearchEffectsRepository>().AsSingle();
            Container.Bind<EffectsBlackboard.Factory>().AsSingle();
        }
    }
}
