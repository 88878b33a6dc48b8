/*
 * Holds the state of one Iron Dome: its SAM count, a cooldown value, a list of offender targets,
 * its area of effect and a shoot command. Only the [Inject] constructor adds serialization
 * entries, for SamsCount, Cooldown and AreaOfEffect; the plain constructor leaves the list empty.
 * Each time a non-null area is set, the model subscribes CascadeDispose to the area's Disposing
 * event. Assigning a non-null ShootCommand raises ShootCommandSet, and the presenter listens for
 * that event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Model;
using Evdarel.AsyncLoading;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.AreaOfEffect;
using Evdarel.Rockets.Offenders;
using Evdarel.Superweapons.KaliStorm;
using Evdarel.Utilities;
using JetBrains.Annotations;
using UniRx;
using Unity.Collections;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.IronDome
{
    [UsedImplicitly]
    public class IronDomeModel : SerializableModel<IronDomeModel>, IIronDome
    {
        /// <summary>
        /// Raised with this model each time a non-null ShootCommand is assigned; assigning null
        /// does not raise it.
        /// </summary>
        public event Action<IronDomeModel> ShootCommandSet;

        public int SamsCount { get; private set; }
        
        public float Cooldown
        {
            get => _cooldown.Value;
            set => _cooldown.Value = value;
        }
        public IList<IOffender> Targets
        {
            get => _targets.Collection;
            // Assigning Targets builds a new collection property from the current collection and
            // the given list instead of changing the existing one.
            set => _targets = new ModelCollectionProperty<IOffender>(_targets.Collection, value);
        }
		public IAreaOfEffect AreaOfEffect { get; private set; }

        protected override sealed List<PropertySerialization> SerializationStrategy { get; }
        
        private readonly SingleProperty<float> _cooldown;
        private ModelCollectionProperty<IOffender> _targets;
        private ICommand<IronDomeShootPayload> _shootCommand;

        public IronDomeModel(
            int id,
            int samsCount,
            IAreaOfEffect aoe
        ): base(id)
        {
            SerializationStrategy = new List<PropertySerialization>();
            SamsCount = samsCount;
            _cooldown = new SingleProperty<float>();
            _targets = new ModelCollectionProperty<IOffender>();
            AreaOfEffect = aoe;
            // The null check lets the model be built without an area; the AreaOfEffect
            // deserializer below then sets the area and subscribes to it.
            if (AreaOfEffect != null)
                AreaOfEffect.Cast<IModel>().Disposing += CascadeDispose;
            
            RegisterDataStreams(this);
        }
        
        [Inject]
        public IronDomeModel(
            int id,
            int samsCount,
            IAreaOfEffect aoe,
            AreaOfEffectPropertySerializationFactory propertySerializationFactory
        ) : this(id, samsCount, aoe)
        {
            // Each entry pairs a name with a writer and a reader; SamsCount and Cooldown are
            // written as raw BitConverter bytes, 4 each for int and float, and read back through
            // the converter.
            SerializationStrategy.AddRange(new[]
            {
                new PropertySerialization("SamsCount",
                    () => BitConverter.GetBytes(SamsCount),
                    converter => SamsCount = converter.ReadInt()
                ),
                new PropertySerialization("Cooldown",
                    () => BitConverter.GetBytes(Cooldown),
                    converter => Cooldown = converter.ReadFloat()
                ),
                propertySerializationFactory.Create(
                    "AreaOfEffect",
                    () => AreaOfEffect,
                    // ReSharper disable once ImplicitlyCapturedClosure
                    a =>
                    {
                        // When the area is deserialized, the model subscribes to the new area's
                        // Disposing event, as the constructor does.
                        AreaOfEffect = a;
                        AreaOfEffect.Cast<IModel>().Disposing += CascadeDispose;
                    }
                )
            });
        }
        
        public ICommand<IronDomeShootPayload> ShootCommand
        {
            get => _shootCommand;
            set
            {
                _shootCommand = value;
                if (value != null)
                    ShootCommandSet?.Invoke(this);
            }
        }
    }
}
