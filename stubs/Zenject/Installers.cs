// Stand-in for Zenject's installers (Installer<T>, Installer<TParam, T>, MonoInstaller, ScriptableObjectInstaller) and the
// IInitializable lifecycle interface.
using UnityEngine;

namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }

    public interface IInstaller
    {
        void InstallBindings();
    }

    public abstract class InstallerBase : IInstaller
    {
        [Inject] private DiContainer _container = null;

        protected DiContainer Container => _container;

        public abstract void InstallBindings();
    }

    public abstract class Installer : InstallerBase
    {
    }

    public abstract class Installer<TDerived> : Installer where TDerived : Installer<TDerived>
    {
        /// <summary>Creates the installer through the container (constructor injection) and runs it.</summary>
        public static void Install(DiContainer container) => container.Instantiate<TDerived>().InstallBindings();
    }

    public abstract class Installer<TParam1, TDerived> : InstallerBase where TDerived : Installer<TParam1, TDerived>
    {
        public static void Install(DiContainer container, TParam1 p1) =>
            ((TDerived)container.InstantiateInternal(typeof(TDerived), new System.Collections.Generic.List<TypeValuePair>
                { new TypeValuePair(typeof(TParam1), p1) })).InstallBindings();
    }

    public class MonoInstaller : MonoBehaviour, IInstaller
    {
        [Inject] private DiContainer _container = null;

        protected DiContainer Container => _container;

        /// <summary>
        /// Without an override this stub does nothing, whereas Zenject's MonoInstaller throws
        /// NotImplementedException here.
        /// </summary>
        public virtual void InstallBindings()
        {
        }
    }

    public class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived>
    {
    }

    public class ScriptableObjectInstaller : ScriptableObject, IInstaller
    {
        [Inject] private DiContainer _container = null;

        protected DiContainer Container => _container;

        /// <summary>
        /// This is also empty here, whereas Zenject's ScriptableObjectInstaller throws
        /// NotImplementedException.
        /// </summary>
        public virtual void InstallBindings()
        {
        }
    }

    public class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived>
    {
    }
}
