/*
 * Posts an announcement from data; contravariance lets base-type announcers accept derived data.
 */
namespace Evdarel.UiImplementation.Announcements.Announcers
{
    public interface IAnnouncer<in TData>
    {
        void PostAnnouncement(TData data);
    }
}
