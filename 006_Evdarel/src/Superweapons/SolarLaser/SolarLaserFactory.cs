/*
 * Builds solar laser models from an owner superpower and a Vector3 target, handing the injected
 * entity storage to the shared serializable factory base.
 */
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Superweapons.SolarLaser
{
	public class SolarLaserFactory : SerializableModelFactory<ISolarLaser, SolarLaserModel, Superpowers.ISuperpower, UnityEngine.Vector3>
	{
		public SolarLaserFactory(IEntitiesStorage<ISolarLaser> storage) : base(storage)
		{
		}
	}
}
