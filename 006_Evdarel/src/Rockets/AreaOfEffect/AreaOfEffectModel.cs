/*
 * Holds one area of effect: an owner id, an effect type, a center point, an angle-radius value, a
 * game action and a list of handlers. When the action is disposed, the area cascades its own
 * disposal. The Action setter moves that subscription from the old action to the new one, so only
 * the current action can trigger it. The injected constructor runs the plain one first and then
 * registers serialization for the owner, type, radius, center and action; the handler list is not
 * among these entries.
 */
namespace Evdarel.Rockets.AreaOfEffect
{
	using System;
	using System.Collections.Generic;
	using Ralvevik.MVRP.Model;
	using GameActions;
	using JetBrains.Annotations;
	using Serialization;
	using Zenject;
	using ByteArrayConverter = Ralvevik.MVRP.Model.ByteArrayConverter;
	using UnityEngine;

	[UsedImplicitly]
	public class AreaOfEffectModel : SerializableModel<AreaOfEffectModel>, IAreaOfEffect
	{
		[Inject]
		public AreaOfEffectModel(int id, int owner, AreaOfEffectType type, Vector3 center, float radius, IGameAction duration, IPropertySerializationFactory<IGameAction> propertySerializationFactory, SerializationUtility utility) : this(id, owner, type, center, radius, duration)
		{
			SerializationStrategy.AddRange(new[]
			{
				new PropertySerialization("Owner", () => BitConverter.GetBytes(Owner), c => Owner = c.ReadInt()),
				new PropertySerialization("Type", () => BitConverter.GetBytes((int) Type), c => Type = (AreaOfEffectType)c.ReadInt()),
				new PropertySerialization("AngleRadius", () => BitConverter.GetBytes(AngleRadius), c => AngleRadius = c.ReadFloat()),
				new PropertySerialization("Center", () => utility.SerializeVector3(() => Center), c => Center = c.ReadVector3()),
				propertySerializationFactory.Create("Action", () => Action, a => Action = a)
			});
		}

		private readonly SingleModelProperty<IGameAction> _action;
		private ModelCollectionProperty<IAreaOfEffectHandler> _handlers;

		protected sealed override List<PropertySerialization> SerializationStrategy { get; }

		public int Owner { get; private set; }

		public AreaOfEffectType Type { get; private set; }

		public Vector3 Center { get; private set; }

		public float AngleRadius { get; private set; }

		public IGameAction Action
		{
			get => _action.Value;
			set
			{
				// Unsubscribing before the value is replaced keeps a previously held action from
				// disposing this area later.
				if(_action.Value is IModel modelAction)
				{
					modelAction.Disposing -= CascadeDispose;
				}
				_action.Value = value;
				if(_action.Value is IModel modelValue)
				{
					modelValue.Disposing += CascadeDispose;
				}
			}
		}
		
		public IList<IAreaOfEffectHandler> Handlers
		{
			get => _handlers.Collection;
			// Setting this builds a new collection property from the current collection and the
			// given list rather than changing the existing property.
			set => _handlers = new ModelCollectionProperty<IAreaOfEffectHandler>(_handlers.Collection, value);
		}

		public AreaOfEffectModel(int id, int owner, AreaOfEffectType type, Vector3 center, float angleRadius, IGameAction action) : base(id)
		{
			// The list must exist before the injected constructor appends to it after this
			// constructor returns.
			SerializationStrategy = new List<PropertySerialization>();
			Owner = owner;
			Type = type;
			Center = center;
			AngleRadius = angleRadius;
			// _action has to be created before the Action getter below is read.
			_action = new SingleModelProperty<IGameAction>(action);
			if(Action != null)
			{
				Action.Disposing += CascadeDispose;
			}

			_handlers = new ModelCollectionProperty<IAreaOfEffectHandler>();
			RegisterDataStreams(this);
		}
	}
}
