/*
 * Holds one offender's state. Origin, destination, trajectory, hit points and action are
 * observable properties; owner, offender data, level, crash state and damage distribution are
 * plain properties. The injected constructor fills everything from OffenderInitializationData and
 * then registers one PropertySerialization per property. Each entry pairs a byte writer with a
 * reader that assigns through the public setter. Assigning Action moves the base class's
 * CascadeDispose handler onto the new action, so the current action's Disposing event calls it.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Evdarel.Easings;
using Evdarel.GameActions;
using Evdarel.Serialization;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Rockets.Offenders
{
    [UsedImplicitly]
    public class OffenderModel 
           : SerializableModel<OffenderModel>, IOffender
    {
        /// <summary>
        /// These are wrapped in SingleProperty so they can be observed; the presenter subscribes to
        /// Action and Trajectory through GetProperty by name.
        /// </summary>
        private readonly SingleProperty<Vector3> _origin;
        private readonly SingleProperty<Vector3> _destination;
        private readonly SingleProperty<Easing> _trajectory;
        private readonly SingleProperty<float> _hitPoints;
        private readonly SingleModelProperty<IGameAction> _action;

        public Vector3 Origin
        {
            get => _origin.Value;
            set => _origin.Value = value;
        }
        public Vector3 Destination
        {
            get => _destination.Value;
            set => _destination.Value = value;
        }
        public Easing Trajectory
        {
            get => _trajectory.Value;
            set => _trajectory.Value = value;
        }
        public float HitPoints
        {
            get => _hitPoints.Value;
            set => _hitPoints.Value = value;
        }

        public IGameAction Action
        {
            get => _action.Value;
            set
            {
                // Unhooks the previous action first. Reassigning the same action or swapping
                // actions therefore leaves one CascadeDispose subscription from this model, and
                // assigning null just unhooks.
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

        public int OwnerId { get; private set; }
        public OffenderData OffenderData { get; private set; }
        public int Level { get; private set; }
        public GameActionState CrashState { get; private set; }

        /// <summary>
        /// Initialized before any constructor body runs, so the list already exists when the
        /// injected constructor appends to it.
        /// </summary>
        protected sealed override List<PropertySerialization> SerializationStrategy { get; } = 
                       new List<PropertySerialization>();

        /// <summary>
        /// Builds the property wrappers, seeding hit points from the argument, before
        /// RegisterDataStreams is handed this model.
        /// </summary>
        public OffenderModel(int id, float hitPoints, OffenderInitializationData initializationData)
             : base(id)
        {
            _origin = new SingleProperty<Vector3>();
            _destination = new SingleProperty<Vector3>();
            _trajectory = new SingleProperty<Easing>();
            _hitPoints = new SingleProperty<float>(hitPoints);
            _action = new SingleModelProperty<IGameAction>();
            RegisterDataStreams(this);
        }

        public DamageDictionary DamageDistribution { get; set; }

        /// <summary>
        /// Chains to the constructor above first, so every SingleProperty exists before the setters
        /// below write through it.
        /// </summary>
        [Inject]
        public OffenderModel(int id, float hp, OffenderInitializationData initData, 
                             SerializationUtility serialization,
                             GameActionPropertySerializationFactory actionPropSerializationFactory,
                             IOffendersRepository offendersRepository)
                    : this(id, hp, initData)
        {
            Origin = initData.Origin;
            Destination = initData.Destination;
            Trajectory = initData.Trajectory;
            Action = initData.Action;
            OffenderData = initData.OffenderData;
            OwnerId = initData.OwnerId;
            Level = initData.Level;
            CrashState = initData.CrashState;

            DamageDistribution = new DamageDictionary(initData.DamageDistribution);

            // Each entry pairs a property name with a writer that produces bytes and a reader that
            // takes c and restores the value through the public setter.
            SerializationStrategy.AddRange(new[]
            {
                new PropertySerialization(nameof(Origin), 
                                () => serialization.SerializeVector3(() => Origin),
                                c =>
                                {
                                    Origin = c.ReadVector3();
                                }),
                new PropertySerialization(nameof(Destination), 
                                () => serialization.SerializeVector3(() => Destination),
                                c =>
                                {
                                    Destination = c.ReadVector3();
                                }),
                new PropertySerialization(nameof(Trajectory), 
                                () => Trajectory.Serialize(),
                                c =>
                                {
                                    Trajectory = Easing.Deserialize(c);
                                }),
                new PropertySerialization(nameof(HitPoints), 
                                () => BitConverter.GetBytes(HitPoints),
                                c =>
                                {
                                    // Hit points travel as the four bytes BitConverter gives for
                                    // the float.
                                    HitPoints = c.ReadFloat();
                                }),
                actionPropSerializationFactory.Create(nameof(Action), 
                                () => Action,
                                (a) =>
                                {
                                    // Goes through the Action setter, so a deserialized action
                                    // also gets the CascadeDispose handler moved onto it.
                                    Action = a;
                                }),
                new PropertySerialization(nameof(OwnerId), 
                                () => BitConverter.GetBytes(OwnerId),
                                c =>
                                {
                                    OwnerId = c.ReadInt();
                                }),
                new PropertySerialization(nameof(OffenderData),
                                () => BitConverter.GetBytes((int)OffenderData.Type),
                                c =>
                                {
                                    // Only the WeaponType is written, as an int. The full
                                    // OffenderData is looked up again from the repository, so a
                                    // loaded offender gets the repository's current data for that
                                    // type.
                                    var type = (WeaponType)c.ReadInt();
                                    OffenderData = offendersRepository.GetOffenderData(type);
                                }),
                new PropertySerialization(nameof(Level),
                                () => BitConverter.GetBytes(Level),
                                c =>
                                {
                                    Level = c.ReadInt();
                                }),
                new PropertySerialization(nameof(DamageDistribution), 
                                () => DamageDistribution.Serialize(),
                                (c) =>
                                {
                                    DamageDistribution = DamageDictionary.Deserialize(c);
                                }), 
                new PropertySerialization(nameof(CrashState),
                                () => BitConverter.GetBytes((int)CrashState),
                                c =>
                                {
                                    // CrashState travels as its underlying int, like WeaponType
                                    // above. If the enum members have no explicit values,
                                    // reordering them changes what saved values mean.
                                    CrashState = (GameActionState)c.ReadInt();
                                }),
            });
        }
    }
}
