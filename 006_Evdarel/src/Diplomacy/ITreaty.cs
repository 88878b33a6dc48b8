/*
 * Serializable treaty listing its member superpowers, with a membership check by superpower id.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Evdarel.Superpowers;

namespace Evdarel.Diplomacy
{
    public interface ITreaty : ISerializableModel
    {
        IList<ISuperpower> ParticipatingPowers { get; }

        bool IsMember(int superpowerId);
    }
}
