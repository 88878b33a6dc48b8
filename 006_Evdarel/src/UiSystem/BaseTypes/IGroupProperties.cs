/*
 * Properties shown with a group, through which the caller sets the group's priority.
 */
using Evdarel.UiSystem.Group;

namespace Evdarel.UiSystem.BaseTypes
{
    public interface IGroupProperties : IUiProperties
    {
        GroupPriority Priority { get; set; }
    }
}
