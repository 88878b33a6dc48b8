/*
 * Builds the research tree from the "Research" data table and looks nodes up by id. The
 * constructor runs three passes: create one node per table row, index every node by id, then let
 * each node observe its requirements, which needs the full index. It also saves and restores each
 * node's researched flag as a byte array, and it disposes its nodes when it is disposed.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Research.Data;
using Evdarel.Utilities.Logging;
using UnityEngine;
using Zenject;
using Ralvevik.DataManagement;
using Ralvevik.DataManagement.TableStructure;
using Ralvevik.MVRP.Model;
using JetBrains.Annotations;

namespace Evdarel.Research.Data
{
    [UsedImplicitly]
    public sealed class ResearchLibrary : IResearchLibrary, IDisposable
    {
        private readonly Dictionary<string, ResearchTreeNode> _researchLookup;

        public List<ResearchTreeNode> Nodes { get; }

        [Inject]
        public ResearchLibrary(IDataRepositoryReader dataReader)
        {
            Nodes = new List<ResearchTreeNode>();
            _researchLookup = new Dictionary<string, ResearchTreeNode>();

            IReadOnlyTable table = dataReader.GetReadOnlyTable("Research");
            IReadOnlyList<string> instances = table.Instances;
            for (int i = 0; i < instances.Count; i++)
            {
                var id = instances[i];
                // Enum.Parse throws when the Tree cell holds a name that is not in ResearchType.
                // Values[0] takes the first value of each cell.
                var researchType = (ResearchType)Enum.Parse(typeof(ResearchType), table.ReadValues(id, "Tree").Values[0]);
                var node = new ResearchTreeNode(id,
                                                table.ReadValues(id, "Desc").Values[0],
                                                researchType,
                                                table.ReadValues(id, "Level").GetInt(0),
                                                table.ReadValues(id, "ButtonId").GetInt(0),
                                                new ResearchValue(table.ReadValues(id, "Offense").GetFloat(0),
                                                                  table.ReadValues(id, "Defense").GetFloat(0),
                                                                  table.ReadValues(id, "Production").GetFloat(0)),
                                                table.ReadValues(id, "Requirement").Values);
                Nodes.Add(node);
            }            
            
            // Dictionary.Add throws on a repeated id, so every row id must be unique.
            for (int i = 0; i < Nodes.Count; i++)
            {
                ResearchTreeNode research = Nodes[i];
                _researchLookup.Add(research.Id, research);
            }
            // This pass must follow the lookup pass. Nodes resolve requirements through
            // GetResearch, so a requirement that appears later in the table would not yet be
            // found.
            for (int i = 0; i < Nodes.Count; i++)
            {
                Nodes[i].StartObservingDependencies(this);
            }
        }

        public ResearchTreeNode GetResearch(string name)
        {
            return _researchLookup.TryGetValue(name, out var research) ? research : null;
        }

        public bool NodeExists(string name)
        {
            return GetResearch(name) != null;
        }

        public bool IsSuperweaponResearch(string name)
        {
            // An unknown name gives null from GetResearch, and null compared with SuperWeapon is
            // false.
            return GetResearch(name)?.Type == ResearchType.SuperWeapon;
        }

        public void Dispose()
        {
            for (int i = 0; i < Nodes.Count; i++)
            {
                Nodes[i].Dispose();
            }
        }
        
        /// <summary>
        /// The layout is a 4-byte node count followed by one byte per node in list order. For
        /// example, three nodes with only the second researched give 03 00 00 00 00 01 00 on
        /// little-endian hardware.
        /// </summary>
        public byte[] Serialize()
        {
            var buffer = new List<byte>();
            buffer.AddRange(BitConverter.GetBytes(Nodes.Count));
            foreach (var node in Nodes)
            {
                buffer.AddRange(BitConverter.GetBytes(node.IsResearched.Value));
            }
            return buffer.ToArray();
        }
        
        /// <summary>
        /// Flags are restored by list position, so the table order must match the one used when
        /// saving, and count must not exceed Nodes.Count. Each assignment fires the nodes' reactive
        /// subscriptions, so dependents update their availability as the flags load.
        /// </summary>
        public void Deserialize(ByteArrayConverter converter)
        {
            var count = converter.ReadInt();
            for (var i = 0; i < count; i++)
            {
                Nodes[i].IsResearched.Value = converter.ReadBool();
            }
        }
    }
}
