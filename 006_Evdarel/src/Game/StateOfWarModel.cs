/*
 * Reactive model of match-wide war phases: round countdown, ceasefire, drama, whether peace is
 * possible, and demilitarization. Some setters derive one flag from another. A positive countdown
 * means ceasefire, a positive drama time means drama, and making peace impossible clears
 * demilitarization. The injected constructor sets peace as possible and fills the serialization
 * strategy with six entries. Each entry writes its property with BitConverter and restores it
 * through the public setter, so derived flags are recomputed on load.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Evdarel.Application;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Game
{
    [UsedImplicitly]
    public class StateOfWarModel : SerializableModel<StateOfWarModel>, IStateOfWar
    {
        private readonly SingleProperty<bool> _isDrama = new SingleProperty<bool>();
        private readonly SingleProperty<bool> _isCeasefire = new SingleProperty<bool>();
        private readonly SingleProperty<bool> _isPeacePossible = new SingleProperty<bool>();
        private readonly SingleProperty<bool> _isDemilitarization = new SingleProperty<bool>();
        /// <summary>
        /// This field has no initializer because the constructor creates it with the starting
        /// countdown.
        /// </summary>
        private readonly SingleProperty<int> _roundStartCountdown;
        private readonly SingleProperty<float> _dramaTime = new SingleProperty<float>();

        public bool IsDrama
        {
            get => _isDrama.Value;
            set => _isDrama.Value = value;
        }

        public bool IsCeasefire
        {
            get => _isCeasefire.Value;
            set => _isCeasefire.Value = value;
        }

        public bool IsDemilitarization
        {
            get => _isDemilitarization.Value;
            set => _isDemilitarization.Value = value;
        }

        /// <summary>
        /// The list starts empty, and only the injected constructor adds entries to it.
        /// </summary>
        protected sealed override List<PropertySerialization> SerializationStrategy { get; } =
            new List<PropertySerialization>();

        public StateOfWarModel(int id, int roundStartCountdown) : base(id)
        {
            // The starting value goes straight into the property and bypasses the
            // RoundStartCountdown setter. IsCeasefire therefore stays false here even when the
            // countdown is positive.
            _roundStartCountdown = new SingleProperty<int>(roundStartCountdown);
            RegisterDataStreams(this);
        }

        public int RoundStartCountdown
        {
            get => _roundStartCountdown.Value;
            set
            {
                _roundStartCountdown.Value = value;
                // For example, setting 3 turns ceasefire on, while setting 0 or a negative value
                // turns it off.
                _isCeasefire.Value = value > 0;
            }
        }

        public bool IsPeacePossible
        {
            get => _isPeacePossible.Value;
            set
            {
                _isPeacePossible.Value = value;
                // This setter only ever clears demilitarization. Setting IsPeacePossible to true
                // leaves demilitarization unchanged.
                if (!value)
                {
                    IsDemilitarization = false;
                }
            }
        }

        public float DramaTime
        {
            get => _dramaTime.Value;
            set
            {
                _dramaTime.Value = value;
                // A DramaTime of 0 or below turns drama off, and any positive value turns it on.
                _isDrama.Value = value > 0;
            }
        }

        [Inject]
        public StateOfWarModel(int id, int countdown, MVRPZenjectTrick _) : this(id, countdown)
        {
            // Goes through the setter. With true, demilitarization is left as it is.
            IsPeacePossible = true;

            // Ints and floats take 4 bytes each, and bools take 1. The entries list
            // RoundStartCountdown before IsCeasefire and IsPeacePossible before
            // IsDemilitarization. If they are applied in this order, the stored flags overwrite
            // the derived ones. IsDrama comes before DramaTime, though, so the DramaTime setter
            // recomputes IsDrama afterwards.
            SerializationStrategy.AddRange(new[]
            {
                new PropertySerialization(nameof(RoundStartCountdown),
                    () => BitConverter.GetBytes(RoundStartCountdown), converter =>
                    {
                        RoundStartCountdown = converter.ReadInt();
                    }),
                
                new PropertySerialization(nameof(IsCeasefire),
                    () => BitConverter.GetBytes(IsCeasefire), converter =>
                    {
                        IsCeasefire = converter.ReadBool();
                    }),
                
                new PropertySerialization(nameof(IsDrama),
                    () => BitConverter.GetBytes(IsDrama), converter =>
                    {
                        IsDrama = converter.ReadBool();
                    }),
                
                new PropertySerialization(nameof(DramaTime),
                    () => BitConverter.GetBytes(DramaTime), converter =>
                    {
                        DramaTime = converter.ReadFloat();
                    }),
                
                new PropertySerialization(nameof(IsPeacePossible),
                    () => BitConverter.GetBytes(IsPeacePossible), converter =>
                    {
                        IsPeacePossible = converter.ReadBool();
                    }),
                
                new PropertySerialization(nameof(IsDemilitarization),
                    () => BitConverter.GetBytes(IsDemilitarization), converter =>
                    {
                        IsDemilitarization = converter.ReadBool();
                    })
            });
        }
    }
}
