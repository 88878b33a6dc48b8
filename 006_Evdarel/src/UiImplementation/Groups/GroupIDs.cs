/*
 * Holds the string id that names the confirmation UI group.
 */
namespace Evdarel.UiImplementation.Groups
{
    public static class GroupIDs
    {
        public const string CONFIRMATION = "Confirmation";
    }
}
