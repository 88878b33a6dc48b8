/*
 * Serializable player model holding only its superpower, marked InitExplicitly.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.Superpowers;

namespace Evdarel.Players
{
    public interface IPlayer : ISerializableModel
    {
        [InitExplicitly]
        ISuperpower Superpower { get; set; }
    }
}
