/*
 * Serializable Kali Storm model whose only member is its area of effect.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;

namespace Evdarel.Superweapons.KaliStorm
{
    public interface IKaliStorm : ISerializableModel
    {
        [CascadeDispose(CascadeDirection.ModelAndSender)]
        Rockets.AreaOfEffect.IAreaOfEffect Aoe { get; }
    }
}
