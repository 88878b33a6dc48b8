using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using Evdarel.Globe;
using Evdarel.Serialization;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Countries
{
    /// <summary>
    /// A serializable model for the logical object for the countries on the map
    /// </summary>
    [UsedImplicitly]
    public class CountryModel : SerializableModel<CountryModel>, ICountry
    {
        /// <summary>
        /// Is true when state is of type destroyed.
        /// This value will never return to false.
        /// </summary>
        public bool WasDestroyed
        {
            get => _wasDestroyed.Value;
            set => _wasDestroyed.Value = value;
        }

        /// <summary>
        /// Flag that shows whether the country still has a state of type destroyed or dirty.
        /// </summary>
        public bool IsDestroyed => _state.Value is CountryState.Destroyed or CountryState.DirtyBomb;

        /// <summary>
        /// Indicates that this country can no longer be attacked and has to be DirtyBombed now.
        /// </summary>
        public bool PermanentlyBlocked
        {
            get => _permanentlyBlocked.Value;
            set
            {
                // Setting false is ignored, so once blocked a country stays blocked.
                if (value)
                {
                    _permanentlyBlocked.Value = true;
                    // Health is zeroed before the state changes, so health already reads 0 when
                    // State reports DirtyBomb.
                    HitPoints = 0;
                    State = CountryState.DirtyBomb;
                }
            }
        }

        /// <summary>
        /// The backup value what the last CountryState was.
        /// Will be set before wiping out the set value to set a different CountryState.
        /// </summary>
        public CountryState LastState { get; private set; }

        /// <summary>
        /// Current state of the country. Stores the previous state in <see cref="LastState"/> when changed.
        /// </summary>
        public CountryState State
        {
            get => _state.Value;
            set
            {
                // An unchanged value returns early, so LastState keeps the state from before the
                // last real change.
                if (_state.Value == value)
                {
                    return;
                }

                LastState = _state.Value;
                _state.Value = value;
                
                // Only ever sets WasDestroyed to true here, so a later non-destroyed state leaves
                // it set.
                if (IsDestroyed)
                {
                    WasDestroyed = true;
                }
            }
        }

        private readonly SingleProperty<bool> _wasDestroyed;
        private readonly SingleProperty<bool> _permanentlyBlocked;
        private readonly SingleProperty<CountryState> _state;

        /// <summary>
        /// Maximum health of the country.
        /// Normalizes health value, when set, to keep the ratio between current health and max health
        /// </summary>
        public float MaxHitPoints
        {
            get => _maxHitPoints.Value;
            set
            {
                // Rescales current health to keep its ratio, e.g. 50 of 100 becomes 100 of 200. A
                // stored max of 0 divides by zero and leaves health NaN or infinite.
                float normalizedValue = value / _maxHitPoints.Value;
                // Max must be written before health is scaled, but health is not clamped here, so
                // a zero or negative max is not guarded.
                _maxHitPoints.Value = value;
                _hitPoints.Value *= normalizedValue;
            }
        }

        /// <summary>
        /// Current health of the country
        /// </summary>
        public float HitPoints
        {
            get => _hitPoints.Value;
            set
            {
                // Keeps health within 0 and the current max, e.g. 120 against a max of 100 stores
                // 100.
                value = Mathf.Clamp(value, 0, _maxHitPoints.Value);
                _hitPoints.Value = value;
            }
        }

        private readonly SingleProperty<float> _maxHitPoints;
        private readonly SingleProperty<float> _hitPoints;

        /// <summary>
        /// The greatest error state of a HitPoint - Threshold. 
        /// If the HitPoints is smaller than this value, the country is considered destroyed or dirty.
        /// </summary>
        private const float HEALTH_EPSILON = 0.01f;

        /// <summary>
        /// Takes health points away from this country.
        /// Adjust the <see cref="State"/> accordingly when destroyed.
        /// </summary>
        public void DealDamage(float damage)
        {
            // Zero or negative damage is ignored, so it can never heal or change State.
            if (damage <= 0)
            {
                return;
            }

            HitPoints -= damage;

            // Values at or below the threshold count as dead, so tiny float leftovers such as
            // 0.005 still destroy the country.
            if (HitPoints <= HEALTH_EPSILON)
            {
                // A blocked country always ends as DirtyBomb, never plain Destroyed.
                State = PermanentlyBlocked ? CountryState.DirtyBomb : CountryState.Destroyed;
            }
        }

        [Inject]
        public CountryModel(int id, int graphId, Vector3 position, float maxHitPoints, IGlobeInfo globe,
            IPropertySerializationFactory<IGameAction> gameActionPropSerializationFactory) : this(id, graphId,
            position, maxHitPoints)
        {
            // Starts at full health; the shorter constructor leaves health at its default.
            _hitPoints.Value = maxHitPoints;

            // Loading runs in list order: MaxHitPoints rescales health before HitPoints overwrites
            // it, and PermanentlyBlocked forces DirtyBomb before the stored State and LastState
            // are applied.
            SerializationStrategy.AddRange(new PropertySerialization[]
            {
                new("GraphId",
                    () => BitConverter.GetBytes(GraphId),
                    c =>
                    {
                        GraphId = c.ReadInt();
                        // Position is rebuilt from the globe tile rather than stored, so GraphId
                        // must be a valid index into globe.Tiles.
                        Position = globe.Tiles[GraphId].Transform.position;
                    }),
                new("MaxHitPoints",
                    () => BitConverter.GetBytes(MaxHitPoints),
                    c => MaxHitPoints = c.ReadFloat()),
                new("HitPoints",
                    () => BitConverter.GetBytes(HitPoints),
                    c => HitPoints = c.ReadFloat()),
                new("WasDestroyed",
                    () => BitConverter.GetBytes(WasDestroyed),
                    c => WasDestroyed = c.ReadBool()),
                new("PermanentlyBlocked",
                    () => BitConverter.GetBytes(PermanentlyBlocked),
                    c => PermanentlyBlocked = c.ReadBool()),
                new("State",
                    () => BitConverter.GetBytes((int)State),
                    c => State = (CountryState)c.ReadInt()),
                new("LastState",
                    () => BitConverter.GetBytes((int)LastState),
                    c => LastState = (CountryState)c.ReadInt()),
                gameActionPropSerializationFactory.Create("StunAction",
                    () => StunAction,
                    s => StunAction = s)
            });
        }

        public override string ToString()
        {
            return $"Country {GraphId}: {State}";
        }

        public int GraphId { get; private set; }

        public Vector3 Position { get; private set; }

        public IGameAction StunAction
        {
            get => _stunAction.Value;
            set => _stunAction.Value = value;
        }
        private readonly SingleModelProperty<IGameAction> _stunAction;
        
        public bool IsSelected
        {
            get => _isSelected.Value;
            set => _isSelected.Value = value;
        }

        public bool IsBusy
        {
            get => _isBusy.Value;
            set => _isBusy.Value = value;
        }

        private readonly SingleProperty<bool> _isSelected;
        private readonly SingleProperty<bool> _isBusy;
        
        protected sealed override List<PropertySerialization> SerializationStrategy { get; } = new();

        /// <summary>
        /// Builds every property before RegisterDataStreams, which needs them all in place.
        /// </summary>
        public CountryModel(int id, int graphId, Vector3 position, float maxHitPoints) : base(id)
        {
            GraphId = graphId;
            Position = position;
            _maxHitPoints = new SingleProperty<float>(maxHitPoints);
            _hitPoints = new SingleProperty<float>();
            _wasDestroyed = new SingleProperty<bool>();
            _permanentlyBlocked = new SingleProperty<bool>();
            _stunAction = new SingleModelProperty<IGameAction>();
            _isSelected = new SingleProperty<bool>();
            _isBusy = new SingleProperty<bool>();
            _state = new SingleProperty<CountryState>();
            RegisterDataStreams(this);
        }
    }
}
