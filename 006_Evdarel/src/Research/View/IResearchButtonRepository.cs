/*
 * Stores research buttons, finds one by numeric or string id, and reports the focused research.
 */
namespace Evdarel.Research.View
{
    public interface IResearchButtonRepository
    {
        string FocusedResearch { get; }

        void Add(ResearchButton button);
        ResearchButton Find(int id);
        ResearchButton Find(string researchId);
        void ResetState();
    }
}
