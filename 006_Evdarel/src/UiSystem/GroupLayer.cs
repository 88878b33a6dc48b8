/*
 * Parents groups under this layer and sets each group's canvas sorting order every time one is
 * shown.
 */
using Evdarel.UiSystem.BaseTypes;

namespace Evdarel.UiSystem
{
    /// <summary>
    /// Groups draw above every window, ordered by their priority.
    /// </summary>
    public sealed class GroupLayer : UiLayer<IGroupController>
    {
        /// <summary>
        /// Sorting order is this base plus the priority's numeric value.
        /// </summary>
        private const int SORTING_ORDER_BASE = 1000;

        public bool IsOpen(string groupId)
        {
            return RegisteredUis.TryGetValue(groupId, out var group) && group.IsVisible;
        }

        public override void SetUiParent(IUiController controller)
        {
            // Passing false keeps the controller's local position, rotation and scale.
            controller.Transform.SetParent(transform, false);
        }

        protected override void ShowUi(IGroupController group)
        {
            group.Show();
            group.Canvas.sortingOrder = SORTING_ORDER_BASE + (int)group.Priority;
        }

        protected override void ShowUi<TProperties>(IGroupController group, TProperties properties)
        {
            group.Show(properties);
            // The properties are set during Show and Priority prefers them, so the order uses the
            // new priority.
            group.Canvas.sortingOrder = SORTING_ORDER_BASE + (int)group.Priority;
        }

        protected override void HideUi(IGroupController group, bool withAnimation)
        {
            group.Hide(withAnimation);
        }
    }
}
