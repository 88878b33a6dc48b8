/*
 * A single research entry holds fixed table data and two reactive flags: whether it is researched,
 * and whether it can be researched now. After StartObservingDependencies is given the owning
 * library, the node becomes available when it is unresearched and all its requirements are
 * researched. It stops being available once it is researched itself. Dispose releases the flags
 * and the requirement subscriptions.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using UniRx;

namespace Evdarel.Research.Data
{
    public class ResearchTreeNode : IDisposable
    {
        private readonly CompositeDisposable _subscriptions;

        private ResearchLibrary _library;

        public ResearchValue Value { get; }
        public string Id { get; }
        public string Description { get; }
        public ResearchType Type { get; }
        public int Level { get; }
        public int ButtonId { get; }
        public ReactiveProperty<bool> IsResearched { get; }
        public ReactiveProperty<bool> CanBeResearched { get; }
        public IReadOnlyList<string> Requirements { get; }

        public ResearchTreeNode(string id, string description, ResearchType type, int level, int buttonId, ResearchValue value, IReadOnlyList<string> requirements)
        {
            Id = id;
            Description = description;
            Type = type;
            Level = level;
            ButtonId = buttonId;
            Value = value;
            // A null requirement list is treated as empty, so such a node becomes available as
            // soon as it starts observing.
            Requirements = requirements ?? new string[0];

            _subscriptions = new CompositeDisposable();
            IsResearched = new ReactiveProperty<bool>();
            CanBeResearched = new ReactiveProperty<bool>();
        }

        public void StartObservingDependencies(ResearchLibrary library)
        {
            _library = library.AssertNotNull();
            // Researching this node always clears its availability, whatever its requirements say.
            IsResearched.Where(s => s)
                        .Subscribe(_ => CanBeResearched.Value = false)
                        .AddTo(_subscriptions);

            // When the node is already available, no requirement subscriptions are made.
            if (CheckDependencies())
            {
                CanBeResearched.Value = true;
                return;
            }
            
            for (var i = 0; i < Requirements.Count; i++)
            {
                string requirement = Requirements[i];
                ResearchTreeNode dependency = _library.GetResearch(requirement);
                // An unknown requirement id is skipped here, but CheckDependencies counts it as
                // unmet, so such a node never becomes available.
                if (dependency == null)
                {
                    continue;
                }

                // ReactiveProperty emits its current value on subscribe, so OnDependencyChanged
                // also runs once right away for each requirement.
                dependency.IsResearched
                          .Subscribe(OnDependencyChanged)
                          .AddTo(_subscriptions);
            }
        }

        public void Dispose()
        {
            IsResearched?.Dispose();
            CanBeResearched?.Dispose();
            _subscriptions?.Dispose();
        }

        private void OnDependencyChanged(bool _)
        {
            CanBeResearched.Value = CheckDependencies();
        }

        /// <summary>
        /// Example: with requirements A and B and only A researched, this returns false. Once B is
        /// researched, B's notification reruns it and it returns true.
        /// </summary>
        private bool CheckDependencies()
        {
            if (IsResearched.Value)
            {
                return false;
            }
            
            foreach (var requirement in Requirements)
            {
                ResearchTreeNode dependency = _library.GetResearch(requirement);
                if (dependency?.IsResearched.Value != true)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
