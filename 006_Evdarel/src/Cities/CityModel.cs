/*
 * City model with a serialized city id and destroyed flag. IsDestroyed is backed by a reactive
 * property that presenters subscribe to.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using JetBrains.Annotations;

namespace Evdarel.Cities
{
    [UsedImplicitly]
    public class CityModel : SerializableModel<CityModel>, ICity
    {
        private readonly SingleProperty<bool> _isDestroyed = new SingleProperty<bool>();

        public CityModel(int id, int cityId) : base(id)
        {
            CityId = cityId;
            // Each entry writes one property as bytes and reads it back. BitConverter gives 4
            // bytes for the int and 1 for the bool.
            SerializationStrategy = new List<PropertySerialization>
            {
                new PropertySerialization(nameof(CityId), () => BitConverter.GetBytes(CityId), c => CityId = c.ReadInt()),
                new PropertySerialization(nameof(IsDestroyed), () => BitConverter.GetBytes(IsDestroyed), c => IsDestroyed = c.ReadBool())
            };
            // Called after SerializationStrategy is set.
            RegisterDataStreams(this);
        }

        public int CityId { get; private set; }

        public bool IsDestroyed
        {
            get => _isDestroyed.Value;
            set => _isDestroyed.Value = value;
        }

        protected sealed override List<PropertySerialization> SerializationStrategy { get; }
    }
}
