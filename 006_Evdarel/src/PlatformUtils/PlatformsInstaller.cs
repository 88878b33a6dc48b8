/*
 * Installs the Steam ScriptableObjectInstaller only when BF_STEAM is defined, because calls to the
 * Conditional InstallSteam are otherwise omitted; Install injects the installer first so it has
 * the container.
 */
using System.Diagnostics;
using Zenject;

namespace Evdarel.PlatformUtils
{
    public sealed class PlatformsInstaller : MonoInstaller<PlatformsInstaller>
    {
        [UnityEngine.SerializeField] private ScriptableObjectInstaller _steamInstaller;

        public override void InstallBindings()
        {
            InstallSteam();
        }


        [Conditional("BF_STEAM")]
        private void InstallSteam() => Install(_steamInstaller);

        private void Install(ScriptableObjectInstaller installer)
        {
            Container.Inject(installer);
            installer.InstallBindings();
        }
    }
}
