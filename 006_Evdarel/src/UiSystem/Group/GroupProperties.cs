/*
 * Properties a group receives when shown; priority defaults to Normal.
 */
using Evdarel.UiSystem.BaseTypes;

namespace Evdarel.UiSystem.Group
{
    public class GroupProperties : IGroupProperties
    {
        public GroupPriority Priority { get; set; } = GroupPriority.Normal;
    }
}
