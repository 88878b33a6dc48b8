/*
 * Lists the research options a bot's nation can start. For an idle nation it walks the bot's
 * research tree and keeps nodes that can be researched right now. Superweapon nodes are valued
 * through the superweapons perception, skipping any already being researched, and other nodes by
 * their own value; each value is then scaled by the bot's personality biases. Each option wraps a
 * private command that starts the research for that nation through the research controller. The
 * returned list is a reused field cleared on every call, so a previously returned result gets
 * replaced.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Storage;
using Evdarel.Nations;
using Evdarel.Research;
using Evdarel.Research.Data;
using Evdarel.Rockets;
using Evdarel.Superpowers;
using JetBrains.Annotations;

namespace Evdarel.Bots.Actions
{
    [UsedImplicitly]
    public sealed class PossibleResearchFactory
    {
        private readonly IEntitiesStorage<ISuperpowerResearch> _researchStorage;
        private readonly IEntitiesStorage<IResearchJob> _researchJobStorage;
        private readonly List<IActionValuePerception> _cache;
        private readonly IResearchController _researchController;
        private readonly SuperweaponsPerception _superweaponsPerception;

        public PossibleResearchFactory(IEntitiesStorage<ISuperpowerResearch> researchStorage, IEntitiesStorage<IResearchJob> researchJobStorage, IResearchController researchController, SuperweaponsPerception superweaponsPerception)
        {
            _researchStorage = researchStorage.AssertNotNull();
            _researchJobStorage = researchJobStorage.AssertNotNull();
            _researchController = researchController.AssertNotNull();
            _superweaponsPerception = superweaponsPerception.AssertNotNull();
            // Reused list whose contents belong to the most recent Create call.
            _cache = new List<IActionValuePerception>(4);
        }

        public IEnumerable<IActionValuePerception> Create(IBot self, INation nation)
        {
            _cache.Clear();
            // Busy nations get back the just-cleared, empty list.
            if (nation.Activity != null)
                return _cache;

            // Selects the research record of the bot's own superpower.
            var research = _researchStorage.FirstOrDefault(r => r.SuperpowerId == self.SuperpowerId);
            for (var index = 0; index < research.Subjects.Nodes.Count; index++)
            {
                ResearchTreeNode node = research.Subjects.Nodes[index];
                if (!node.CanBeResearched.Value)
                    continue;

                ResearchValue value;

                if (node.Type == ResearchType.SuperWeapon)
                {
                    var researchName = node.Id;
                    // A superweapon that already has a research job for this superpower is not
                    // offered again.
                    if (HasSuperweaponInResearch(researchName))
                    {
                        continue;
                    }

                    // "SUPERWEAPON_1" maps to the first superweapon slot; any other superweapon
                    // node id maps to the second.
                    var superweapon = self.Superpower.Superweapons[node.Id == "SUPERWEAPON_1" ? 0 : 1];
                    value = _superweaponsPerception.GetPerception(superweapon);
                }
                else
                {
                    value = node.Value;
                }

                // Each component is weighted by its personality bias; for example, a defense of 4
                // with a defensive bias of 0.5 becomes 2.
                _cache.Add(new PossibleResearch(value.Defense * self.Personality.DefensiveBias, value.Offense * self.Personality.OffensiveBias, value.Production * self.Personality.ProductionBias, nation,
                    new BotResearchCommand(node, nation, _researchController), node.Id));
            }

            return _cache;

            bool HasSuperweaponInResearch(string researchName)
            {
                // A job matching both this superpower and the research name means that research is
                // already in progress.
                return _researchJobStorage.FirstOrDefault(j => j.SuperpowerId == self.SuperpowerId && j.ResearchName == researchName) != null;
            }
        }

        private class BotResearchCommand : Command<string>
        {
            private readonly ResearchTreeNode _node;
            private readonly INation _nation;
            private readonly IResearchController _researchController;

            public BotResearchCommand(ResearchTreeNode node, INation nation, IResearchController researchController)
            {
                _node = node.AssertNotNull();
                _nation = nation.AssertNotNull();
                _researchController = researchController.AssertNotNull();
            }

            /// <summary>
            /// The command can execute only while the node still reports that it can be researched.
            /// </summary>
            public override bool CanExecute()
            {
                return _node.CanBeResearched.Value;
            }

            protected override void ExecuteImpl()
            {
                var activity = _researchController.StartResearch(_nation, _node.Id);
                // A null activity means the research did not start, so nothing is logged or
                // assigned.
                if (activity == null)
                    return;
                Evdarel.Utilities.Logging.BlindLog.Info($"{_nation} researches {_node.Id}");

                // Superweapon research is not stored as the nation's activity, so the nation stays
                // idle; other research sets it, and the expansion and research factories then skip
                // that nation.
                if (_node.Type != ResearchType.SuperWeapon)
                    _nation.Activity = activity;
            }
        }
    }
}
