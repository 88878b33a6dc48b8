/*
 * Builds game actions through the serializable model factory base. It creates either a single
 * action with an empty child list or a composite whose children are built from initialization
 * data.
 */
using System.Collections.Generic;
using System.Linq;
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;

namespace Evdarel.GameActions
{
	[UsedImplicitly]
	public sealed class GameActionFactory : SerializableModelFactory<IGameAction, GameActionModel,
		int, float, GameActionType, IList<IGameAction>, bool>
	{
		public IGameAction Create(int owner, float duration, GameActionType type, bool isChild = false)
		{
			return Create(owner, duration, type, new List<IGameAction>(), isChild);
		}

		public IGameAction Create(params GameActionInitializationData[] data)
		{
			var childActions = new IGameAction[data.Length];

			for (int i = 0; i < data.Length; i++)
			{
				// Each child is built with isChild true, and the composite wrapping them with
				// false.
				childActions[i] = Create(data[i].Owner, data[i].Duration, data[i].Type, true);
			}

			// The owner comes from the first entry and the duration is the sum of all entries,
			// e.g. 1.5 and 2 give 3.5. An empty array throws at data[0].
			return Create(data[0].Owner, data.Sum(d => d.Duration), GameActionType.Composite, childActions, false);
		}

		public GameActionFactory(IEntitiesStorage<IGameAction> storage) : base(storage)
		{
		}
	}

	/// <summary>
	/// Describes one child action for the composite overload. Type defaults to None.
	/// </summary>
	public readonly struct GameActionInitializationData
	{
		public GameActionInitializationData(int owner, float duration, GameActionType type = GameActionType.None)
		{
			Owner = owner;
			Duration = duration;
			Type = type;
		}

		public int Owner { get; }
		public float Duration { get; }
		public GameActionType Type { get; }
	}
}
