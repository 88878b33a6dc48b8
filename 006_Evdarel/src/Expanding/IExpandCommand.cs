using System;
using Evdarel.GameActions;

namespace Evdarel.Expanding
{
    /// <summary>
    /// Expands a nation into the neighbouring country whose graph id is the parameter.
    /// </summary>
    public interface IExpandCommand : IActionCommand<int>, IDisposable
    {
    }
}
