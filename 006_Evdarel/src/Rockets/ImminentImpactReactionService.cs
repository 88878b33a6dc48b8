/*
 * Reacts to every offender added to storage by registering two callbacks with the action callbacks
 * input at IMMINENCE_THRESHOLD: one posts an imminent-impact announcement to the local player and
 * the other asks a defending nation to intercept. The local superpower is matched by the session's
 * selected superpower id, either at construction or later when it is added to storage, and its
 * "Warnings" effect gates the announcement. Auto-defence only considers superpowers whose
 * "AutoDefend" effect is true, and that set is rebuilt on each trigger. Dispose detaches both
 * storage handlers.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using JetBrains.Annotations;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Rockets.Defenders;
using Evdarel.Rockets.Offenders;
using Evdarel.Session;
using Evdarel.Superpowers;
using Evdarel.UiImplementation.Announcements;
using Evdarel.UiImplementation.Announcements.Announcers;
using Ralvevik.MVRP.Storage;
using System;
using System.Collections.Generic;


namespace Evdarel.Rockets
{
        [UsedImplicitly]
        public sealed class ImminentImpactReactionService : IDisposable
        {
                /// <summary>
                /// Both callbacks registered for an offender pass this same value, so the warning
                /// and the defence use one shared threshold.
                /// </summary>
                private const     float                                           IMMINENCE_THRESHOLD = 0.8f;
                private readonly  IEntitiesStorage<ISuperpower>                   _superpowers;
                private readonly  IEntitiesStorage<IOffender>                     _offendersStorage;
                private readonly  IEntitiesStorage<IDefender>                     _defendersStorage;
                private readonly  IEntitiesStorage<INation>                       _nations;
                private readonly  IActionCallbacksInput                           _callbacksInput;
                private readonly  IAnnouncer<ImminentImpactAnnouncementData>      _announcer;
                /// <summary>
                /// Holds the ids of superpowers whose AutoDefend effect is true. It is cleared and
                /// refilled on every TriggerDefenders call and reused across calls rather than
                /// allocated each time.
                /// </summary>
                private readonly  List<int>                                       _autoDefenceCapablePowers = new List<int>();
                private readonly  int                                             _localPower;
                /// <summary>
                /// Stays null until the local superpower is found, and DisplayWarning treats null
                /// as warnings being off.
                /// </summary>
                private           ISuperpower                                      _superpower;


                public ImminentImpactReactionService(IEntitiesStorage<IOffender>                    offendersStorage,
                                                     IEntitiesStorage<IDefender>                    defendersStorage,
                                                     IEntitiesStorage<INation>                      nations,
                                                     IEntitiesStorage<ISuperpower>                  superpowers,
                                                     ISingletonStorage<ISession>                    session,
                                                     IActionCallbacksInput                               callbacksInput,
                                                     IAnnouncer<ImminentImpactAnnouncementData> announcer)
                {
                        _offendersStorage = offendersStorage.AssertNotNull();
                        _defendersStorage = defendersStorage.AssertNotNull();
                        _callbacksInput   = callbacksInput.AssertNotNull();
                        _announcer        = announcer.AssertNotNull();
                        _nations          = nations.AssertNotNull();
                        _superpowers      = superpowers.AssertNotNull();

                        // The selected superpower id is used to find the local superpower, to skip
                        // the player's own offenders and to test whether an offender targets the
                        // player.
                        _localPower = session.AssertNotNull()!.Value.GameSessionDescription.SelectedSuperpower;
                        _superpower = superpowers.FirstOrDefault(s => s.StaticData.SuperpowerId == _localPower);

                        // If the local superpower is not in storage yet, the handler waits for it,
                        // and OnSuperpowerAdded detaches itself once it arrives.
                        if (_superpower == null)
                                _superpowers.Added += OnSuperpowerAdded;

                        _offendersStorage.Added += OnOffenderAdded;
                }


                private void OnSuperpowerAdded(ISuperpower superpower)
                {
                        // Other superpowers are ignored and the handler stays attached until the
                        // matching one is added.
                        if (superpower.StaticData.SuperpowerId != _localPower) return;
                        _superpower                    =  superpower;
                        _superpowers.Added -= OnSuperpowerAdded;
                }


                private void OnOffenderAdded(IOffender offender)
                {
                        // The warning and the defence are separate callbacks, so each checks its
                        // own conditions independently when invoked.
                        _callbacksInput.AddCallback(offender.Action, IMMINENCE_THRESHOLD, () => DisplayWarning(offender));

                        _callbacksInput.AddCallback(
                                offender.Action,
                                IMMINENCE_THRESHOLD,
                                () => TriggerDefenders(offender));
                }


                private void DisplayWarning(IOffender offender)
                {
                        // Comparing with true covers both a missing superpower and an effect that
                        // is false.
                        if (_superpower?.Effects.Get<bool>("Warnings") != true) return;
                        // Offenders owned by the local power never produce a warning.
                        if (offender.OwnerId == _localPower) return;
                        if (!TargetsLocalPlayer(offender)) return;
                        _announcer.PostAnnouncement(default(ImminentImpactAnnouncementData));
                }


                private void TriggerDefenders(IOffender offender)
                {
                        // If any defender already targets this offender, no automatic defence is
                        // started, which keeps a second interceptor from being sent.
                        if (_defendersStorage.FirstOrDefault(d => d.Target == offender) != null)
                                return;

                        RefreshAutoDefenceCapablePowers();
                        if (_autoDefenceCapablePowers.Count == 0) return;

                        // Damaged graph ids are walked in the order the dictionary yields them,
                        // and the first qualifying nation defends; the break limits each call to
                        // one Execute.
                        foreach (var graphId in offender.DamageDistribution.Keys)
                        {
                                var nation = _nations.FirstOrDefault(n => n.GraphId == graphId);
                                // For example, an offender owned by power 2 that damages graph ids
                                // 5 and 7: the nation at 5, owned by 2, is skipped as the
                                // attacker's own; the nation at 7, owned by 3 with AutoDefend,
                                // defends if its command can execute.
                                if (nation != null && _autoDefenceCapablePowers.Contains(nation.Owner) && nation.Owner != offender.OwnerId && nation.ManualDefendCommand.CanExecute(offender))
                                {
                                        nation.ManualDefendCommand.Execute(offender);
                                        break;
                                }
                        }
                }


                /// <summary>
                /// Returns true as soon as any damaged graph id maps to a nation owned by the local
                /// power. Ids with no matching nation give null through ?. and never match.
                /// </summary>
                private bool TargetsLocalPlayer(IOffender offender)
                {
                        foreach (int countryId in offender.DamageDistribution.Keys)
                                if (_nations.FirstOrDefault(n => n.GraphId == countryId)?.Owner == _localPower) return true;

                        return false;
                }


                /// <summary>
                /// Rebuilt from all superpowers on each call, so changes to an AutoDefend effect
                /// between triggers take effect at the next trigger.
                /// </summary>
                private void RefreshAutoDefenceCapablePowers()
                {
                        _autoDefenceCapablePowers.Clear();

                        for (var i = 0; i < _superpowers.Entities.Count; i++)
                        {
                                var superpower = _superpowers.Entities[i];
                                if (superpower.Effects.Get<bool>("AutoDefend")) _autoDefenceCapablePowers.Add(superpower.StaticData.SuperpowerId);
                        }
                }

                /// <summary>
                /// Removing OnSuperpowerAdded again is a no-op when it has already detached itself,
                /// because removing a delegate that is not subscribed to a C# event does nothing.
                /// </summary>
                public void Dispose()
                {
                        _offendersStorage.Added -= OnOffenderAdded;
                        _superpowers.Added      -= OnSuperpowerAdded;
                }
        }
}
