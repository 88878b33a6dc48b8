/*
 * Models a treaty as a serializable list of member powers, with a membership test by superpower
 * id.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Diplomacy {
	/// <summary>
	/// represents a peace treaty between <see cref="ISuperpower"/>
	/// </summary>
	[UsedImplicitly]
	public class TreatyModel : SerializableModel<TreatyModel>, ITreaty {
		public IList<ISuperpower> ParticipatingPowers { get; private set; }

		protected sealed override List<PropertySerialization> SerializationStrategy { get; } = new();

		public TreatyModel(int id, IList<ISuperpower> participatingPowers) : base(id) {
			ParticipatingPowers = participatingPowers;
			this.RegisterDataStreams();
		}

		[Inject]
		public TreatyModel(int id, IList<ISuperpower> participatingPowers, SuperpowersPropertySerializationFactory superpowersPropSerializationFactory) : this(id, participatingPowers) {
			// The injected constructor swaps a null list for an empty one, so the serializer
			// registered next is given a list.
			if(ParticipatingPowers == null) {
				ParticipatingPowers = new List<ISuperpower>();
			}
			
			// Registers the member list for serialization under the name ParticipatingPowers.
			SerializationStrategy.Add(superpowersPropSerializationFactory.Create($"{nameof(ParticipatingPowers)}", ParticipatingPowers));
		}

		/// <summary>
		/// Matches by id rather than by reference, and returns false for an empty list.
		/// </summary>
		public bool IsMember(int superpowerId){
			for (int i = 0; i < ParticipatingPowers.Count; i++) {
				if(ParticipatingPowers[i].StaticData.SuperpowerId == superpowerId) {
					return true;
				}
			}

			return false;
		}
	}
}
