/*
 * A cooldown model that owns one game action and ties their lifetimes together, so disposing
 * either one also disposes the other. The injected constructor first runs the plain constructor.
 * It then registers a serialization entry, so that a deserialized action is assigned and wired for
 * disposal in the same way.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Cooldowns
{
	[UsedImplicitly]
	public class CooldownModel : SerializableModel<CooldownModel>, ICooldown
	{
		[Inject]
		public CooldownModel(int id, IGameAction action, GameActionPropertySerializationFactory actionPropSerializationFactory)
			: this(id, action)
		{
			SerializationStrategy.Add(actionPropSerializationFactory.Create(nameof(Action),
				() => Action,
				a =>
				{
					Action = a;
					if (Action == null)
						return;

                    // When the action is disposed, this cooldown is disposed too, and disposing
                    // the cooldown disposes the action in turn.
                    Action.Disposing += _ => Dispose();
					Disposing += _ => Action.Dispose();
				}));
		}

		protected sealed override List<PropertySerialization> SerializationStrategy { get; }

		public IGameAction Action { get; private set; }

		public CooldownModel(int id, IGameAction action) : base(id)
		{
			SerializationStrategy = new List<PropertySerialization>();

			Action = action;
			if (Action != null)
			{
				Action.Disposing += CascadeDispose;
			}

			// The null-conditional call handles a missing action, which may still be null when the
			// model is disposed.
			Disposing += _ => Action?.Dispose();
			RegisterDataStreams(this);
		}
	}
}
