/*
 * Tracks research jobs for each superpower. StartResearch creates a timed research action for a
 * nation, or joins an existing one. When a job appears in the job storage, OnResearchJobAdded
 * subscribes its completion to FinishResearchWithAnnouncement and sets the action's speed from the
 * number of nations working on it. FinishResearch marks the subject researched, applies its
 * effects to the superpower and disposes the completion subscription keyed by superpower and
 * research name. Removing a nation either slows the shared action or interrupts it once no other
 * nation remains, and an ad reward completes the local player's focused research while gameplay is
 * paused.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Evdarel.Ads;
using Evdarel.Analytics.API;
using Evdarel.GameActions;
using Evdarel.Game.Pause;
using Evdarel.Game.Session;
using Evdarel.Nations;
using Evdarel.Players;
using Evdarel.Research.Data;
using Evdarel.Research.Effects;
using Evdarel.Superpowers;
using Evdarel.UiImplementation.Announcements;
using Evdarel.UiImplementation.Announcements.Announcers;
using Evdarel.Research.View;
using Evdarel.Rockets;
using Evdarel.UiImplementation.Widgets;
using Evdarel.Utilities.Logging;
using Ralvevik.BlindUtilities.DataUtilities;
using Ralvevik.DataManagement;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Evdarel.Research
{
    [UsedImplicitly]
    public class ResearchController : IResearchController, IResearchAdsProvider, IDisposable
    {
        private readonly IAnnouncer<ResearchAnnouncementData> _researchAnnouncer;
        private readonly IAnnouncer<SuperweaponResearchAnnouncementData> _superweaponAnnouncer;
        private readonly GameplayPauseController _gameplayPauseController;
        private readonly IAdsCommandFactory _adsCommandFactory;
        private readonly ISingletonStorage<IGameSession> _sessionStorage;
        private readonly IResearchLibrary _researchLibrary;
        private readonly IEntitiesStorage<IResearchJob> _researchJobStorage;
        private readonly IModelFactory<IResearchJob, IGameAction, string, int> _researchJobFactory;
        private readonly GameActionFactory _actionsFactory;
        private readonly IEntitiesStorage<ISuperpowerResearch> _superpowerResearchStorage;
        private readonly IEntitiesStorage<INation> _nationsStorage;
        private readonly IEntitiesStorage<ISuperpower> _powersStorage;
        private readonly IResearchEffectsReader _effectsReader;
        private readonly IResearchButtonRepository _researchButtonRepository;
        /// <summary>
        /// Reused buffer filled by WhereNonAlloc in OnNationRemoved, so a nation removal does not
        /// allocate a new list.
        /// </summary>
        private readonly List<INation> _participatingNationsCache;
        /// <summary>
        /// Duration given to every new research action, read once at construction from the data
        /// repository.
        /// </summary>
        private readonly float _baseResearchTime;
        /// <summary>
        /// Completion subscriptions keyed by superpower and research name. They are disposed when a
        /// research finishes, when its last nation is removed, and all together in Dispose.
        /// </summary>
        private readonly DictionaryDisposable<SuperpowerResearch, IDisposable> _subscriptions;

        public ResearchController(
            IEntitiesStorage<ISuperpowerResearch> researchStorage,
            GameActionFactory actionsFactory,
            IModelFactory<IResearchJob, IGameAction, string, int> researchJobFactory,
            IEntitiesStorage<IResearchJob> researchJobStorage,
            IEntitiesStorage<INation> nationsStorage,
            IEntitiesStorage<ISuperpower> powersStorage,
            ISingletonStorage<IGameSession> sessionStorage,
            IResearchButtonRepository researchButtonRepository,
            IAdsCommandFactory adsCommandFactory,
            IResearchEffectsReader effectsReader,
            IResearchLibrary researchLibrary,
            GameplayPauseController gameplayPauseController,
            IDataRepositoryReader dataReader,
            IAnnouncer<ResearchAnnouncementData> researchAnnouncer,
            IAnnouncer<SuperweaponResearchAnnouncementData> superweaponAnnouncer)
        {
            _gameplayPauseController = gameplayPauseController.AssertNotNull();
            _researchButtonRepository = researchButtonRepository.AssertNotNull();
            _adsCommandFactory = adsCommandFactory.AssertNotNull();
            _superpowerResearchStorage = researchStorage.AssertNotNull();
            _actionsFactory = actionsFactory.AssertNotNull();
            _researchJobFactory = researchJobFactory.AssertNotNull();
            _researchJobStorage = researchJobStorage.AssertNotNull();
            _nationsStorage = nationsStorage.AssertNotNull();
            _powersStorage = powersStorage.AssertNotNull();
            _sessionStorage = sessionStorage.AssertNotNull();
            _effectsReader = effectsReader.AssertNotNull();
            _researchLibrary = researchLibrary.AssertNotNull();
            _researchAnnouncer = researchAnnouncer.AssertNotNull();
            _superweaponAnnouncer = superweaponAnnouncer.AssertNotNull();

            // Lets a nation leaving storage slow down or cancel the research its Activity was
            // running. It is removed again in Dispose.
            _nationsStorage.Removed += OnNationRemoved;
            _participatingNationsCache = new List<INation>();
            _baseResearchTime = dataReader.Read(" Nations", "ResearchDuration").GetFloat(0.0f);

            _subscriptions = new DictionaryDisposable<SuperpowerResearch, IDisposable>();
            _researchJobStorage.Added += OnResearchJobAdded;
        }

        /// <summary>
        /// A second nation starting research that already has a job joins it instead of creating
        /// another. For non-superweapon research the speed goes up by one, so a second nation turns
        /// 1 into 2. Superweapon research keeps its speed, and the same action is returned in both
        /// cases.
        /// </summary>
        public IGameAction StartResearch(INation startingNation, string researchName)
        {
            var superpowerId = startingNation.Owner;
            var job = _researchJobStorage.FirstOrDefault(j => j.ResearchName == researchName && j.SuperpowerId == superpowerId);

            var isSuperweaponResearch = _researchLibrary.IsSuperweaponResearch(researchName);
            if (job != null)
            {
                if (!isSuperweaponResearch)
                {
                    job.Action.SpeedMultiplier += 1;
                }
                return job.Action;
            }

            // Non-superweapon research occupies the nation through its Activity. Superweapon
            // research is tied to the superpower instead and needs a capital.
            var action = _actionsFactory.Create(startingNation.Owner, _baseResearchTime, GameActionType.Research, false);
            if (!isSuperweaponResearch)
            {
                startingNation.Activity = action;
            }
            else
            {
                var superpower = _powersStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == superpowerId);
                // With no capital, null is returned and no job is created. IsResearchAvailable
                // applies the same capital check to superweapon subjects.
                if (superpower.Capital == null)
                {
                    return null;
                }

                // Only other superpowers' superweapon research is announced. The name
                // "SUPERWEAPON_1" picks superweapon index 0, and any other superweapon name picks
                // index 1.
                if (superpower.StaticData.SuperpowerId != _sessionStorage.Value.GetPlayerSuperpowerId())
                {
                    var superweaponType = superpower.Superweapons[researchName == "SUPERWEAPON_1" ? 0 : 1];
                    _superweaponAnnouncer.PostAnnouncement(new SuperweaponResearchAnnouncementData(superweaponType, superpower.StaticData.SuperpowerId));
                }
            }

            // Activity was assigned above before this call, so when OnResearchJobAdded counts
            // nations running the action, the starting nation is already included.
            _researchJobFactory.Create(action, researchName, superpowerId);
            return action;
        }

        /// <summary>
        /// Public entry that finishes without an announcement. The lookups have no null checks, so
        /// a superpower and its research entry must exist for the id, or a NullReferenceException
        /// is thrown.
        /// </summary>
        public void FinishResearch(int superpowerId, string researchName)
        {
            _superpowerResearchStorage.FirstOrDefault(sr => sr.SuperpowerId == superpowerId).Subjects.GetResearch(researchName).IsResearched.Value = true;
            _powersStorage.FirstOrDefault(p => p.StaticData.SuperpowerId == superpowerId).Effects.Set(_effectsReader.Get(researchName));

            // Stops the completion callback for this pair so the research is not finished a second
            // time.
            if (_subscriptions.TryGetValue(new SuperpowerResearch(superpowerId, researchName), out var subscription))
            {
                subscription.Dispose();
            }
        }
        
        /// <summary>
        /// Announces only the local player's non-superweapon research. Superweapon announcements
        /// come from StartResearch, and only for other superpowers.
        /// </summary>
        private void FinishResearchWithAnnouncement(int superpowerId, string researchName)
        {
            FinishResearch(superpowerId, researchName);

            if (superpowerId == _sessionStorage.Value.GetPlayerSuperpowerId() && !_researchLibrary.IsSuperweaponResearch(researchName))
            {
                _researchAnnouncer.PostAnnouncement(new ResearchAnnouncementData(researchName));
            }         
        }

        /// <summary>
        /// Gameplay pauses when the ad starts and unpauses when it finishes, whatever the finish
        /// argument is. The reward goes to OnResearchAdsWatched. WatchAdsCommand adds the
        /// focused-research checks to CanExecute.
        /// </summary>
        public Command CreateResearchAdsCommand()
        {
            var adsCallbacks = new AdsCallbacks
            {
                AdsStart = _gameplayPauseController.PauseGameplayCommand.Execute,
                AdsReward = OnResearchAdsWatched,
                AdsFinish = _ => _gameplayPauseController.UnpauseGameplayCommand.Execute()
            };
            var command = _adsCommandFactory.Create(AnalyticsEventID.Research, adsCallbacks);
            return new WatchAdsCommand(command, this);
        }

        /// <summary>
        /// With no running job, the focused research is finished and announced at once. Otherwise
        /// Progress is set to 1.0 rather than calling FinishResearch directly, so completion is
        /// carried by the job's own action.
        /// </summary>
        private void OnResearchAdsWatched()
        {
            var superpowerId = _sessionStorage.Value.GetPlayerSuperpowerId();
            var researchId = _researchButtonRepository.FocusedResearch;
            var researchJob = _researchJobStorage.FirstOrDefault(job => job.ResearchName == researchId && job.SuperpowerId == superpowerId);
            if (researchJob == null)
            {
                FinishResearchWithAnnouncement(superpowerId, researchId);
                return;
            }
            researchJob.Action.Progress = 1.0f;
        }

        private void OnResearchJobAdded(IResearchJob research)
        {
            // A later job for the same superpower and research name replaces the stored entry. The
            // null-conditional stores null when WhenType gives null.
            _subscriptions[new SuperpowerResearch(research.SuperpowerId, research.ResearchName)] = research.Action
                .WhenType(GameActionType.Research)
                ?.SubscribeToStateCompleted(_ =>  FinishResearchWithAnnouncement(research.SuperpowerId, research.ResearchName));

            // Superweapon actions are not tied to nations, so they run at a fixed speed of 1.
            if (_researchLibrary.IsSuperweaponResearch(research.ResearchName))
            {
                research.Action.SpeedMultiplier = 1.0f;
                return;
            }

            var superpower = _powersStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == research.SuperpowerId);

            // Counts the superpower's nations whose Activity is this exact action. For example,
            // with three nations of which two run it, the multiplier becomes 2.
            var speedMultiplier = 0;            
            for (var i = 0; i < superpower.Nations.Count; i++)
            {
                if (ReferenceEquals(superpower.Nations[i].Activity, research.Action))
                {
                    speedMultiplier++;
                }
            }

            research.Action.SpeedMultiplier = speedMultiplier;
        }

        /// <summary>
        /// Available only if the superpower has this subject, the subject can be researched, and,
        /// for superweapon subjects, the superpower has a capital. An unknown superpower id gives
        /// false at the first lookup.
        /// </summary>
        public bool IsResearchAvailable(string name, int superpowerId)
        {
            var research = _superpowerResearchStorage.FirstOrDefault(r => r.SuperpowerId == superpowerId)?.Subjects.GetResearch(name);
            if (research == null)
            {
                return false;
            }

            if (!research.CanBeResearched.Value)
            {
                return false;
            }

            var superpower = _powersStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == superpowerId);
            return research.Type != ResearchType.SuperWeapon || superpower.Capital != null;
        }
        
        /// <summary>
        /// Detaches from nation removals and disposes every stored completion subscription.
        /// </summary>
        public void Dispose()
        {
            _nationsStorage.Removed -= OnNationRemoved;
            _subscriptions.Dispose();
        }

        /// <summary>
        /// Finds the job whose action is the removed nation's Activity. If other nations still
        /// share it, the speed drops by one, so two nations at speed 2 become one at speed 1. If
        /// none remain, the action is interrupted and its completion subscription disposed, so
        /// FinishResearch is not called for it.
        /// </summary>
        private void OnNationRemoved(INation nation)
        {
            var job = _researchJobStorage.FirstOrDefault(j => ReferenceEquals(j.Action, nation.Activity));
            if (job == null)
            {
                return;
            }

            // Excludes the removed nation itself in case it is still listed in the storage.
            _nationsStorage.WhereNonAlloc(n => ReferenceEquals(n.Activity, job.Action) && !ReferenceEquals(n, nation), _participatingNationsCache);
            
            if (_participatingNationsCache.Count == 0)
            {
                nation.Activity.Interrupt();
                if (_subscriptions.TryGetValue(new SuperpowerResearch(job.SuperpowerId, job.ResearchName), out var subscription))
                {
                    subscription.Dispose();
                }
            }
            else
            {
                nation.Activity.SpeedMultiplier -= 1;
            }
        }
        
        /// <summary>
        /// Dictionary key for the subscriptions. Equality compares the id and the research string
        /// (ordinal, via ==), and the hash mixes id × 397 with the string hash, treating a null
        /// research as 0.
        /// </summary>
        private readonly struct SuperpowerResearch : IEquatable<SuperpowerResearch>
        {
            public readonly int Superpower;
            public readonly string Research;

            public SuperpowerResearch(int superpower, string research)
            {
                Superpower = superpower;
                Research = research;
            }

            public bool Equals(SuperpowerResearch other)
            {
                return Superpower == other.Superpower && Research == other.Research;
            }

            public override bool Equals(object obj)
            {
                return obj is SuperpowerResearch other && Equals(other);
            }

            public override int GetHashCode()
            {
                // unchecked lets the multiplication wrap instead of throwing when overflow
                // checking is enabled.
                unchecked
                {
                    return (Superpower * 397) ^ (Research != null ? Research.GetHashCode() : 0);
                }
            }
        }
        
        /// <summary>
        /// Forwards Execute to the ads command and narrows CanExecute to cases where the local
        /// player exists and has a focused research that is available.
        /// </summary>
        private class WatchAdsCommand : Command
        {
            private readonly ICommand _command;
            private readonly ResearchController _controller;

            public WatchAdsCommand(ICommand command, ResearchController controller)
            {
                _command = command;
                _controller = controller;
            }

            public override bool CanExecute()
            {
                var session = _controller._sessionStorage.Value;
                // Rejects an out-of-range local player index before GetPlayerSuperpowerId is
                // called.
                if (session.LocalPlayerIndex >= session.Players.Count)
                {
                    return false;
                }

                var research = _controller._researchButtonRepository.FocusedResearch;
                return _command.CanExecute() && !research.IsNullOrEmpty() && _controller.IsResearchAvailable(research, session.GetPlayerSuperpowerId());
            }

            protected override void ExecuteImpl()
            {
                _command.Execute();
            }
        }
    }
}
