/*
 * Whether a shown window forces itself to the foreground or is queued; ForceForeground is the
 * default value.
 */
namespace Evdarel.UiSystem.Window
{
    public enum WindowShowBehaviour
    {
        ForceForeground,
        Enqueue,
    }
}
