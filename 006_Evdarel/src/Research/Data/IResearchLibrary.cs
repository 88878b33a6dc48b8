/*
 * Looks up research tree nodes by name, checking existence and superweapon status.
 */
namespace Evdarel.Research.Data
{
    public interface IResearchLibrary
    {
        ResearchTreeNode GetResearch(string name);
        bool NodeExists(string name);
        bool IsSuperweaponResearch(string name);
    }
}
