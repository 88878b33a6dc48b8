/*
 * Lists radial UI groups; None is last, so default(RadialUiGroup) is Aggressive.
 */
namespace Evdarel.UiImplementation.RadialUi
{
    public enum RadialUiGroup
    {
        Aggressive,
        Build,
        Others,
        None
    }
}
