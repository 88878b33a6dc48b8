/*
 * Research contracts: a controller that starts research for a nation as a game action and checks
 * availability per superpower, a serializable job tying that action to a research name and
 * superpower id, and per-superpower research holding its library.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Research.Data;

namespace Evdarel.Research
{
    public interface IResearchController
    {
        IGameAction StartResearch(INation startingNation, string researchName);
        bool IsResearchAvailable(string name, int superpowerId);
    }

    public interface IResearchJob : ISerializableModel
    {
        [CascadeDispose(CascadeDirection.ModelAndSender)]
        IGameAction Action { get; }
        string ResearchName { get; }
        int SuperpowerId { get; }
    }

    public interface ISuperpowerResearch : ISerializableModel
    {
        int SuperpowerId { get; }
        [DoNotInit] ResearchLibrary Subjects { get; }
    }
}
