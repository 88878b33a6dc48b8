/*
 * Registers UI controllers, which are identified by their Id, and answers by id whether a UI is
 * registered. Groups and windows also have generic register and unregister calls.
 */
namespace Evdarel.UiSystem.BaseTypes
{
    public interface IUiRegistry
    {
        /// <summary>
        /// Plain UIs have no matching unregister call here.
        /// </summary>
        void RegisterUi(IUiController controller);

        void RegisterGroup<TGroup>(TGroup controller) where TGroup : IGroupController;
        void UnregisterGroup<TGroup>(TGroup controller) where TGroup : IGroupController;
        void RegisterWindow<TWindow>(TWindow controller) where TWindow : IWindowController;
        void UnregisterWindow<TWindow>(TWindow controller) where TWindow : IWindowController;

        bool IsUiRegistered(string uiId);
    }
}
