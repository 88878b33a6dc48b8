using Evdarel.UiSystem.BaseTypes;
using UnityEngine;

namespace Evdarel.UiSystem.Group
{
    /// <summary>
    /// A panel shown over the windows; its priority comes from the last properties, else from the
    /// prefab.
    /// </summary>
    public abstract class GroupController<TProperties> : UiControllerBase, IGroupController
        where TProperties : IGroupProperties
    {
        [SerializeField] private GroupPriority _priority = GroupPriority.Normal;

        protected TProperties Properties { get; private set; }

        public GroupPriority Priority => Properties != null ? Properties.Priority : _priority;

        protected void Hide()
        {
            Hide(true);
        }

        protected override void SetProperties(IUiProperties properties)
        {
            if (properties is TProperties typed)
            {
                Properties = typed;
                OnPropertiesSet();
            }
        }

        protected virtual void OnPropertiesSet()
        {
        }
    }
}
