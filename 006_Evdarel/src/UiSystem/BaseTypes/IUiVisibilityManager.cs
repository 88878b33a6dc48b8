/*
 * Shows or hides a UI by its id, or hides them all.
 */
namespace Evdarel.UiSystem.BaseTypes
{
    public interface IUiVisibilityManager
    {
        void ShowUi(string uiId);
        void HideUi(string uiId);

        void HideAll();
    }
}
