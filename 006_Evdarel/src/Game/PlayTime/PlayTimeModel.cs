/*
 * Holds the elapsed play time as one float property and saves it as a single named entry. The
 * writer stores the 4 bytes BitConverter gives for the float, and the reader puts a float back
 * into the property.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using JetBrains.Annotations;

namespace Evdarel.Game.PlayTime
{
    [UsedImplicitly]
    public class PlayTimeModel : SerializableModel<PlayTimeModel>, IPlayTime
    {
        private readonly SingleProperty<float> _playTime = new SingleProperty<float>();

        public PlayTimeModel(int id) : base(id)
        {
            SerializationStrategy = new List<PropertySerialization>
            {
                new PropertySerialization(nameof(PlayTime), () => BitConverter.GetBytes(PlayTime), c => PlayTime = c.ReadFloat())
            };
            RegisterDataStreams(this);
        }

        public float PlayTime
        {
            get => _playTime.Value;
            set => _playTime.Value = value;
        }

        /// <summary>
        /// Sealed and assigned once in the constructor, so the model saves exactly the one PlayTime
        /// entry.
        /// </summary>
        protected sealed override List<PropertySerialization> SerializationStrategy { get; }
    }
}
