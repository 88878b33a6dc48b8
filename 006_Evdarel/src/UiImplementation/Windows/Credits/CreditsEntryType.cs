/*
 * Lists the kinds of entry a credits list is built from, including a spacer.
 */
namespace Evdarel.UiImplementation.Windows.Credits
{
    public enum CreditsEntryType
    {
        Function,
        Name,
        Title,
        Spacer
    }
}
