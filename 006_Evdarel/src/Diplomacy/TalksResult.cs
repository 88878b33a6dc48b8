/*
 * Outcomes of talks: completed, failed or cancelled.
 */
namespace Evdarel.Diplomacy
{
    public enum TalksResult
    {
        Completed,
        Failed,
        Cancelled
    }

}
