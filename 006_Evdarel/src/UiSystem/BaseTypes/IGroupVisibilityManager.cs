/*
 * Shows and hides UI groups by string id and reports whether a group is open; a group can be shown
 * with or without group properties.
 */
namespace Evdarel.UiSystem.BaseTypes
{
    public interface IGroupVisibilityManager
    {
        void ShowGroup<T>(string groupId, T properties) where T : IGroupProperties;
        void ShowGroup(string groupId);
        void HideGroup(string groupId);
        bool IsGroupOpen(string groupId);
        void HideAllGroups();
    }
}
