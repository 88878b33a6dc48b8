/*
 * Model for an action aimed at a point in space. It holds start and target positions, an owner, a
 * spawn type and a nested game action. The injected constructor copies the initialization data
 * into these properties. It also fills SerializationStrategy with one named entry per property.
 * The model and its action are tied together for disposal: disposing the model disposes the
 * action, and the action's Disposing event calls CascadeDispose on the model.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Serialization;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.SpatialTargetActions
{
    [UsedImplicitly]
    public class SpatialTargetActionModel : SerializableModel<SpatialTargetActionModel>, ISpatialTargetAction
    {
        private readonly SingleModelProperty<IGameAction> _action = null;
        protected sealed override List<PropertySerialization> SerializationStrategy { get; } = new List<PropertySerialization>();

        public Vector3 Start { get; private set; }
        public Vector3 Target { get; private set; }
        public int Owner { get; private set; }
        public SpawnType SpawnType { get; private set; }

        public IGameAction Action
        {
            get => _action.Value;
            set
            {
                // Unhooks the previous action before replacing it, so disposing the old action no
                // longer reaches this model.
                if (_action.Value != null)
                {
                    _action.Value.Disposing -= CascadeDispose;
                }

                _action.Value = value;

                if (_action.Value != null)
                {
                    _action.Value.Disposing += CascadeDispose;
                }
            }
        }

        
        /// <summary>
        /// Creates the action property, the disposal hook and the data stream registration, but
        /// ignores the data, leaving positions, owner and spawn type at their defaults.
        /// </summary>
        public SpatialTargetActionModel(int id, SpatialTargetActionInitializationData _) : base(id)
        {
            _action = new SingleModelProperty<IGameAction>();

            Disposing += _ =>
            {
                // The null-conditional call covers a model that was never given an action.
                Action?.Dispose();
            };
            
            RegisterDataStreams(this);
        }


        /// <summary>
        /// The constructor Zenject uses. It chains to the one above, so the action property already
        /// exists when Action is assigned below.
        /// </summary>
        [Zenject.Inject]
        public SpatialTargetActionModel(int id, SpatialTargetActionInitializationData data, SerializationUtility serialization, GameActionPropertySerializationFactory actionPropSerializationFactory) : this(id, data)
        {
            Start = data.Start;
            Target = data.Target;
            Owner = data.OwnerId;
            SpawnType = data.SpawnType;
            // Goes through the Action setter, so the Disposing subscription is made for the
            // initial action too.
            Action = data.Action;

            // Vectors go through SerializationUtility. Owner and SpawnType are written as 4-byte
            // ints with BitConverter and read back with ReadInt, with SpawnType cast through its
            // int value. The action entry comes from the injected factory, which gets a getter and
            // a setter.
            SerializationStrategy.AddRange(new[]
            {
                new PropertySerialization(
                    nameof(Start),
                    () => serialization.SerializeVector3(() => Start),
                    c => Start = c.ReadVector3()),
                new PropertySerialization(
                    nameof(Target),
                    () => serialization.SerializeVector3(() => Target),
                    c => Target = c.ReadVector3()),
                new PropertySerialization(
                    nameof(Owner),
                    () => BitConverter.GetBytes(Owner),
                    c => Owner = c.ReadInt()),
                new PropertySerialization(
                    nameof(SpawnType),
                    () => BitConverter.GetBytes((int) SpawnType),
                    c => SpawnType = (SpawnType) c.ReadInt()),
                actionPropSerializationFactory.Create(nameof(Action), () => Action, a => Action = a)
            });
        }
    }
}
