/*
 * Command with an availability flag; its parameter is contravariant (in).
 */
using Ralvevik.MVRP.Command;

namespace Evdarel.GameActions
{
    public interface IActionCommand<in TParam> : ICommand<TParam>
    {
        bool IsAvailable { get; }
    }
}
