using System;
using Evdarel.GameActions;
using Evdarel.Rockets;

namespace Evdarel.Constructions
{
    /// <summary>
    /// Builds a rocket of the given type in a nation's silo.
    /// </summary>
    public interface IBuildCommand : IActionCommand<WeaponType>, IDisposable
    {
    }
}
