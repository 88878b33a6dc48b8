/*
 * Singleton model of all treaties and talks in progress. It looks up the treaty or talks that a
 * power belongs to, and checks whether two groups of powers can form a viable treaty.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.Superpowers;

namespace Evdarel.Diplomacy
{
    [Singleton]
    public interface IWorldDiplomacy : ISerializableModel
    {
        IList<ITreaty> Treaties { get; set; }

        IList<ITalks> TalksInProgress { get; set; }
        
        bool IsTreatyViable(IList<ISuperpower> petitioningMembers, IList<ISuperpower> receivingMembers);
        
        ITreaty GetPowersTreaty(ISuperpower power);
        
        ITalks GetPowersTalks(ISuperpower power);
    }
}
