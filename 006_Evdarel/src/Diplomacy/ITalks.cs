/*
 * Model of ongoing talks: initiator, receiver, the full participant list and a Progress game
 * action. Talks are a plain IModel, while treaties are serializable.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using Evdarel.Superpowers;

namespace Evdarel.Diplomacy
{
    public interface ITalks : IModel
    {
        ISuperpower Initiator { get; }
        ISuperpower Receiver { get; }
        IList<ISuperpower> ParticipatingSuperpowers { get; }
        [CascadeDispose(CascadeDirection.Inwards)]
        IGameAction Progress { get; }
    }
}
