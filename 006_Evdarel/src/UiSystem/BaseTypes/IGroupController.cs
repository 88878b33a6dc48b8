/*
 * A UI controller for a group, adding its priority: Low, Normal, Tutorial or Blocker.
 */
using Evdarel.UiSystem.Group;

namespace Evdarel.UiSystem.BaseTypes
{
    public interface IGroupController : IUiController
    {
        GroupPriority Priority { get; }
    }
}
