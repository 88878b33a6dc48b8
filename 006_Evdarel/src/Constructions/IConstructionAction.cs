/*
 * Serializable construction model. It holds the weapon and amount being built, the nation building
 * it, and the game action that tracks it.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Rockets;

namespace Evdarel.Constructions
{
	public interface IConstructionAction : ISerializableModel
	{
		WeaponType Weapon { get; }
		[CascadeDispose(CascadeDirection.Outwards)]
		INation Nation { get; }

		int Amount { get; }

		[CascadeDispose(CascadeDirection.Inwards)]
		IGameAction Action { get; }
	}
}
