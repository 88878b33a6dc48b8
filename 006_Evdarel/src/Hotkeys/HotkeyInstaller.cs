/*
 * Registers the serialized bind map as the single IHotkeyBindMap and creates the single
 * HotkeyConfig eagerly, so the default bindings are loaded at installation.
 */
using Zenject;

namespace Evdarel.Hotkeys
{
	public class HotkeyInstaller : MonoInstaller
	{
		#region Editor

		#pragma warning disable CS0649
		[UnityEngine.SerializeField] private HotkeyBindMap _bindMap;
		#pragma warning restore CS0649

		#endregion

                
                
		#region Flow

		public override void InstallBindings()
		{
			Container.Bind<IHotkeyBindMap>().FromInstance(_bindMap).AsSingle();
			Container.BindInterfacesAndSelfTo<HotkeyConfig>().AsSingle().NonLazy();
		}

		#endregion
	}
}
