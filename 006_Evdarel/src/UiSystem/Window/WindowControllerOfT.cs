using Evdarel.UiSystem.BaseTypes;

namespace Evdarel.UiSystem.Window
{
    /// <summary>
    /// A window that takes typed properties; opening it without properties keeps the last ones.
    /// </summary>
    public abstract class WindowController<TProperties> : WindowController where TProperties : IWindowProperties
    {
        protected TProperties Properties { get; private set; }

        protected override void SetProperties(IUiProperties properties)
        {
            base.SetProperties(properties);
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
