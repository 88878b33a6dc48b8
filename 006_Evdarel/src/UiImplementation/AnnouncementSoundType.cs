/*
 * Lists the sound categories an announcement may play; None is the default value.
 */
namespace Evdarel.UiImplementation
{
    public enum AnnouncementSoundType
    {
        None,
        Warning,
        Neutral,
        Positive,
    }
}
