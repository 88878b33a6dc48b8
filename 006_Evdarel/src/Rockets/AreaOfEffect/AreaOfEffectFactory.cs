/*
 * Creates area-of-effect models from an owner, an effect type, a center point, a radius and a game
 * action, using the storage passed to the base factory.
 */
namespace Evdarel.Rockets.AreaOfEffect
{
	using Ralvevik.MVRP.Model;
	using Ralvevik.MVRP.Serialization;
	using Ralvevik.MVRP.Storage;
	using GameActions;
	using UnityEngine;

	public class AreaOfEffectFactory : SerializableModelFactory<IAreaOfEffect, AreaOfEffectModel, int, AreaOfEffectType, Vector3, float, IGameAction>
	{
		public AreaOfEffectFactory(IEntitiesStorage<IAreaOfEffect> storage) : base(storage)
		{
		}
	}
}
