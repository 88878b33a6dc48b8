/*
 * Lists the visual states a selectable UI element can be in; Normal is the default value.
 */
namespace Evdarel.UITools
{
    public enum UISelectionState
    {
        Normal,
        Highlighted,
        Pressed,
        Selected,
        Disabled
    }
}
