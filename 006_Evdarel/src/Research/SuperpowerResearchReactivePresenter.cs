/*
 * Binds one superpower's research tree model to the research window, but only when the model
 * belongs to the local superpower picked in the game session. On bind it assigns the window's
 * commands, sets up one button per tree node, draws connectors to the buttons of a node's
 * requirements, and recomputes a button's stage whenever the node's research flags or the
 * superpower's capital change. It also follows the local superpower's research jobs through the
 * job storage's Added and Removed events. For each job it keeps a CompositeDisposable, keyed by
 * research name, that forwards the job's progress, speed and state to that button's shared status
 * view. Jobs that already exist at bind time are replayed through the same handler. DisposeImpl
 * detaches the storage handlers and disposes the per-job subscriptions.
 */
using System;
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Storage;
using Evdarel.Game.Session;
using Evdarel.GameActions;
using Evdarel.GlobeInput;
using Evdarel.Hotkeys;
using Evdarel.Nations;
using Evdarel.Research.Data;
using Evdarel.Research.View;
using Evdarel.Superpowers;
using Evdarel.UiImplementation.Windows;
using Evdarel.Utilities;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Research
{
    [UsedImplicitly]
    public class SuperpowerResearchReactivePresenter : ReactivePresenter<SuperpowerResearchModel>
    {
        private const int                            SUPERWEAPONS_COUNT = 2;

        private readonly CancelInputCommand                                    _cancelCommand;
        private readonly ResearchWindow                                        _view;
        private readonly ResearchCommand.Factory                               _commandFactory;
        private readonly IResearchButtonRepository                             _buttons;
        private readonly IResearchAdsProvider                                  _researchAdsProvider;
        private readonly IEntitiesStorage<IResearchJob>                        _researchJobStorage;
        /// <summary>
        /// One entry per research name, created in OnResearchJobAdded and disposed in
        /// OnResearchJobRemoved or DisposeImpl.
        /// </summary>
        private readonly DictionaryDisposable<string, CompositeDisposable>     _researchSubscriptions;
        private readonly int                                                   _localSuperpowerId;
        private readonly ISuperpower                                           _superpower;
        private readonly SuperweaponUiData[]                                   _researchSuperweapons;
        private readonly ResearchIconsMapping                                  _researchIcons;
        private readonly HotkeyMonitor                                         _hotkeyMonitor;

        /// <summary>
        /// Leaves every dependency at its default; the injected constructor chains through it so
        /// that the base presenter receives the model.
        /// </summary>
        public SuperpowerResearchReactivePresenter(SuperpowerResearchModel model) : base(model)
        {
        }

        [Inject]
        public SuperpowerResearchReactivePresenter(
            SuperpowerResearchModel               model,
            IResearchButtonRepository             buttons,
            IResearchAdsProvider                  researchAdsProvider,
            ResearchCommand.Factory               commandFactory,
            ResearchWindow                        view,
            ISingletonStorage<IGameSession>       sessionStorage,
            IEntitiesStorage<ISuperpower>         superpowerStorage,
            SuperweaponUiDataRepository           superweaponUIRepository,
            ResearchIconsMapping                  researchIconsMapping,
            CancelInputCommand                    cancelCommand,
            HotkeyMonitor                         hotkeyMonitor,
            IEntitiesStorage<IResearchJob>        researchJobStorage)
            : this(model)
        {
            _researchAdsProvider           = researchAdsProvider.AssertNotNull();
            _cancelCommand                 = cancelCommand.AssertNotNull();
            _commandFactory                = commandFactory.AssertNotNull();
            _buttons                       = buttons.AssertNotNull();
            _localSuperpowerId             = sessionStorage.Value.Description.SelectedSuperpower;
            _researchJobStorage            = researchJobStorage.AssertNotNull();
            _researchSubscriptions         = new DictionaryDisposable<string, CompositeDisposable>();
            // The window is kept only for the local superpower's model; for other models _view
            // stays null, and BindDataSourceImpl returns before it is used.
            if(_localSuperpowerId == model.SuperpowerId)
            {
                _view = view.AssertNotNull();
            }

            // Picked by the local id, not by model.SuperpowerId; FirstOrDefault yields null when
            // no superpower matches.
            _superpower                    = superpowerStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == _localSuperpowerId);
            _researchIcons                 = researchIconsMapping.AssertNotNull();
            _researchSuperweapons          = new SuperweaponUiData[SUPERWEAPONS_COUNT];
            var                     session = sessionStorage.Value.Description;
            // Fills one UI entry per selected superweapon, in the session's order, so
            // SelectedSuperweapons must hold at least SUPERWEAPONS_COUNT items. A superweapon
            // node's Level indexes this array, so it must be 0 or 1.
            for(var i = 0; i < SUPERWEAPONS_COUNT; i++)
            {
                _researchSuperweapons[i] = superweaponUIRepository.GetSuperweaponUiData(session.SelectedSuperweapons[i]);
            }

            _hotkeyMonitor = hotkeyMonitor.AssertNotNull();
        }

        protected override void BindDataSourceImpl(SuperpowerResearchModel model)
        {
            if(_localSuperpowerId != model.SuperpowerId)
            {
                return;
            }

            // Before the buttons refresh the window, which reads its commands.
            _view.StartResearchCommand = _commandFactory.Create();
            _view.WatchAdsCommand      = _researchAdsProvider.CreateResearchAdsCommand();
            _view.CancelCommand        = _cancelCommand;
            // The handlers are attached before existing jobs are replayed below, so both the jobs
            // present at bind and those added later get status subscriptions.
            _researchJobStorage.Added    += OnResearchJobAdded;
            _researchJobStorage.Removed  += OnResearchJobRemoved;
            _buttons.ResetState();
            for(var i = 0; i < model.Subjects.Nodes.Count; i++)
            {
                var node       = model.Subjects.Nodes[i];
                var button     = _buttons.Find(node.ButtonId);
                var id         = node.Id;
                var description = node.Description;
                var sprite     = _researchIcons.GetIconForResearch(node.Id);
                // For a superweapon node, the label, description and sprite come from the selected
                // superweapon at the node's level. With Level 1, the second entry of
                // SelectedSuperweapons supplies them, while node.Id is still passed to SetupButton
                // as the research key.
                var isWeapon   = node.Type == ResearchType.SuperWeapon;
                if(isWeapon)
                {
                    var weapon  = _researchSuperweapons[node.Level];
                    id          = weapon.Name;
                    description = weapon.Description;
                    sprite      = weapon.Sprite;
                }

                // Matches only a non-null list with at least one entry; each requirement name is
                // looked up as a button, and the connector points at those buttons' transforms.
                if(node.Requirements is { Count: > 0 })
                {
                    var requirements = new Transform[node.Requirements.Count];
                    for(int j = 0; j < requirements.Length; j++)
                    {
                        requirements[j] = _buttons.Find(node.Requirements[j]).transform;
                    }

                    button.ResearchConnector.SetTargets(requirements);
                }

                button.SetupButton(node.Id, isWeapon, id, description, sprite);

                // These node subscriptions go to the base presenter's Subscriptions rather than to
                // _researchSubscriptions. Each handler rereads the node's current values, so the
                // value a stream emits is not used.
                node.CanBeResearched
                    .IsTrue()
                    .Subscribe(_ => OnResearchStageUpdated(node, button))
                    .AddTo(Subscriptions);
                node.IsResearched
                    .IsTrue()
                    .Subscribe(_ => OnResearchStageUpdated(node, button))
                    .AddTo(Subscriptions);
                // Only superweapon availability depends on the capital, so only superweapon nodes
                // watch that property.
                if(isWeapon)
                {
                    _superpower.GetProperty<INation>("Capital")
                               .Subscribe(_ => OnResearchStageUpdated(node, button))
                               .AddTo(Subscriptions);
                }
            }

            _hotkeyMonitor.RegisterCommand(HotkeyAction.Research, HotkeyGroup.Research, _cancelCommand);
            for(int i = 0; i < _researchJobStorage.Entities.Count; i++)
            {
                var job = _researchJobStorage.Entities[i];
                OnResearchJobAdded(job);
            }

            _view.SetResearchSelected(null);
        }

        /// <summary>
        /// Ignores jobs of other superpowers. The stored composite is disposed first, which stops
        /// the updates to the status view, and then its key is removed.
        /// </summary>
        private void OnResearchJobRemoved(IResearchJob job)
        {
            if(job.SuperpowerId == _localSuperpowerId)
            {
                if(_researchSubscriptions.TryGetValue(job.ResearchName, out var valueDisposable))
                {
                    valueDisposable.Dispose();
                }

                _researchSubscriptions.Remove(job.ResearchName);
            }
        }

        /// <summary>
        /// Looks up the button by the job's research name and subscribes the shared status view to
        /// the action's Progress, SpeedMultiplier and State properties. The subscriptions are
        /// stored under that name so that OnResearchJobRemoved can end them.
        /// </summary>
        private void OnResearchJobAdded(IResearchJob job)
        {
            if(job.SuperpowerId == _localSuperpowerId)
            {
                var statusView = _buttons.Find(job.ResearchName).SharedResearchView;
                var subscriptions = new CompositeDisposable();
                job.Action.GetProperty<float>("Progress")
                          .Subscribe(statusView.OnProgress)
                          .AddTo(subscriptions);
                job.Action.GetProperty<float>("SpeedMultiplier")
                          .Subscribe(statusView.OnResearchSpeedChanged)
                          .AddTo(subscriptions);
                job.Action.GetProperty<GameActionState>("State")
                          .Subscribe(statusView.OnResearchStateChanged)
                          .AddTo(subscriptions);
                _researchSubscriptions.Add(job.ResearchName, subscriptions);
            }
        }

        /// <summary>
        /// Completed takes precedence over Available. A node that can be researched becomes
        /// Available unless it is a superweapon and the superpower has no capital. For example, a
        /// superweapon node with CanBeResearched true and a null Capital stays Unavailable. The
        /// window is refreshed after every stage change.
        /// </summary>
        private void OnResearchStageUpdated(ResearchTreeNode node, ResearchButton button)
        {
            var researchStatus = Stage.Unavailable;

            if (node.IsResearched.Value)
            {
                researchStatus = Stage.Completed;
            }
            else if (node.CanBeResearched.Value)
            {
                if (node.Type != ResearchType.SuperWeapon ||
                    _superpower.Capital != null)
                {
                    researchStatus = Stage.Available;
                }
            }

            button.SetStage(researchStatus);
            _view.Refresh();
        }

        /// <summary>
        /// Removing the handlers keeps the storage from calling into a disposed presenter, and
        /// removing a handler that was never added has no effect. The node subscriptions in
        /// Subscriptions are not disposed here.
        /// </summary>
        protected override void DisposeImpl()
        {
            _researchJobStorage.Added   -= OnResearchJobAdded;
            _researchJobStorage.Removed -= OnResearchJobRemoved;
            _researchSubscriptions.Dispose();
        }
    }
}
