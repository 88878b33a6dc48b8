/*
 * Ability data model that serializes its owner, cooldown action and state, and lets a bound
 * command gate advances of its state machine. The injected constructor chains to the two-argument
 * one, which creates the cooldown and state properties and registers them as data streams. It then
 * fills the serialization list and hooks disposal. Use checks the command's availability and, if
 * that passes, calls the state machine's Next. AbilityCommand and StateMachine are assigned from
 * outside and must be set before Use is called.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Evdarel.Ability.State;
using Evdarel.GameActions;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Ability
{
    [UsedImplicitly]
    public class AbilityModel : SerializableModel<AbilityModel>, IAbility
    {
        public int Owner { get; private set; }

        public IGlobeActionCommand AbilityCommand { get; set; }

        public IGameAction Cooldown
        {
            get => _cooldown.Value;
            set => _cooldown.Value = value;
        }

        public IAbilityStateMachine StateMachine { get; set; }

        public AbilityState State
        {
            get => _state.Value;
            set => _state.Value = value;
        }

        [Inject]
        public AbilityModel(int id, int superpowerId, GameActionPropertySerializationFactory gameActionPropSerializationFactory) : this(id, superpowerId)
        {
            Disposing += OnDisposing;
            // Each entry pairs a property name with a writer and a reader; State is written as its
            // int value and cast back to the enum on read.
            SerializationStrategy.AddRange(new[]
            {
                new PropertySerialization("Owner",
                    () => BitConverter.GetBytes(Owner),
                    c =>
                    {
                        Owner = c.ReadInt();
                    }),
                gameActionPropSerializationFactory.Create("Cooldown",
                    () => Cooldown,
                    c =>
                    {
                        Cooldown = c;
                    }),
                new PropertySerialization("State",
                    () => BitConverter.GetBytes((int) State),
                    c =>
                    {
                        State = (AbilityState) (int) c.ReadInt();
                    })
            });
        }

        public void Use()
        {
            if (!AbilityCommand.IsAvailable)
            {
                return;
            }
            StateMachine.Next();
        }

        protected sealed override List<PropertySerialization> SerializationStrategy { get; } = new List<PropertySerialization>();

        private readonly SingleModelProperty<IGameAction> _cooldown;

        private readonly SingleProperty<AbilityState> _state;

        public AbilityModel(int id, int owner) : base(id)
        {
            _cooldown = new SingleModelProperty<IGameAction>();
            _state = new SingleProperty<AbilityState>();
            Owner = owner;
            RegisterDataStreams(this);
        }

        private void OnDisposing(IModel obj)
        {
            // Unhooks itself first so the handler runs only once, then disposes the cooldown
            // action if one was set.
            Disposing -= OnDisposing;
            Cooldown?.Dispose();
        }
    }
}
