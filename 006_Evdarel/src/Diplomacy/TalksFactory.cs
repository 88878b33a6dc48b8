/*
 * Factory for talks models; its type arguments list the same types the TalksModel constructor
 * takes after its id.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Evdarel.GameActions;
using Evdarel.Superpowers;

namespace Evdarel.Diplomacy {
	public class TalksFactory : ModelFactory<ITalks, TalksModel, ISuperpower, ISuperpower, IList<ISuperpower>, IGameAction> {
		public TalksFactory(IEntitiesStorage<ITalks> storage) : base(storage) { }
	}
}
