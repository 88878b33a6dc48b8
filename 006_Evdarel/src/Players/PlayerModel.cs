// ReSharper disable All

using System.Collections.Generic;
using Ralvevik.BlindUtilities.Science;   
using Ralvevik.MVRP.Model;
using Evdarel.Superpowers;
using JetBrains.Annotations;

namespace Evdarel.Players
{
    [UsedImplicitly]
    public class PlayerModel : SerializableModel<PlayerModel>, IPlayer
    {
        /// <summary>
        /// Both accessors go through the _superpower wrapper rather than a plain field.
        /// </summary>
        public ISuperpower Superpower
        {
            get => _superpower.Value;
            set => _superpower.Value = value;
        }


        private readonly SingleModelProperty<ISuperpower> _superpower;


        public PlayerModel(int id, ISuperpower superpower) : base(id)
		{
            _superpower = new SingleModelProperty<ISuperpower>(superpower);
            RegisterDataStreams(this);
        }

	    /// <summary>
	    /// Chains to the plain constructor, then registers the Superpower property under the name
	    /// "Superpower", with getter and setter lambdas for serialization.
	    /// </summary>
	    [Zenject.Inject]
		public PlayerModel(int id, ISuperpower superpower, 
                                   global::Evdarel.Superpowers.SuperpowersPropertySerializationFactory powerPropSerializationFactory) : this(id, superpower)
		{
            SerializationStrategy.Add(powerPropSerializationFactory.Create("Superpower", () => Superpower, s => Superpower = s));
        }

        
        /// <summary>
        /// Initialized before either constructor body runs, so the injected constructor can append
        /// to it; the plain constructor leaves it empty.
        /// </summary>
        protected sealed override List<PropertySerialization> SerializationStrategy { get; } = new List<PropertySerialization>();
    }
}
