/*
 * Keeps the session's PossibleDefendTargets in step with the offenders that the enabled nations
 * could defend against. Enable adds a nation and subscribes to the update loop. Each OnUpdate
 * gathers the targets of all enabled nations, adds newly appeared ones to the session, removes
 * those that disappeared since the previous update, and stores the current set for the next
 * comparison. DisableAll empties every collection, including the session's, and leaves the loop.
 */
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Evdarel.Nations;
using Evdarel.Rockets.Offenders;
using Evdarel.Game.Session;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;

namespace Evdarel.Rockets
{
        [UsedImplicitly]
        public sealed class ManualDefendMarker : IManualDefendMarker, IUpdateable
        {
                private readonly DefenseService _defenseService;
                private readonly ILoopManager _updateManager;
                /// <summary>
                /// Holds the targets seen at the previous update and is diffed against _targets
                /// each frame.
                /// </summary>
                private readonly HashSet<IOffender> _previousTargets;
                /// <summary>
                /// GetPossibleTargetsNonAlloc appends into this list for each nation, so it is
                /// cleared at the start of each update.
                /// </summary>
                private readonly List<IOffender> _targets;

                private List<INation> _currentNations;

                private readonly ISingletonStorage<IGameSession> _session;


                public int UpdatePriority => 0;


                public ManualDefendMarker(DefenseService defenseService, ISingletonStorage<IGameSession> session, ILoopManager updateManager)
                {
                        _defenseService = defenseService.AssertNotNull();
                        _updateManager  = updateManager.AssertNotNull();
                        _session        = session.AssertNotNull();

                        _currentNations    = new List<INation>();
                        _previousTargets   = new HashSet<IOffender>();
                        _targets           = new List<IOffender>();
                }


                /// <summary>
                /// Nations are appended without a duplicate check, and the loop subscription is
                /// requested on every call.
                /// </summary>
                public void Enable(INation defendNation)
                {
                        _currentNations.Add(defendNation);
                        _updateManager.Subscribe(this);
                }


                public void DisableAll()
                {
                        _currentNations.Clear();
                        // The session's targets are cleared here so that no stale targets remain
                        // marked after disabling.
                        _session.Value.PossibleDefendTargets.Clear();
                        _targets.Clear();
                        _previousTargets.Clear();
                        _updateManager.Unsubscribe(this);
                }


                public void OnUpdate(float deltaTime)
                {
                        _targets.Clear();
                        for (int i = 0; i < _currentNations.Count; i++)
                        {
                                _defenseService.GetPossibleTargetsNonAlloc(_currentNations[i], _targets);
                        }

                        // Remove doubles as a membership test. For example, with previous {A, B}
                        // and current [B, C], B is taken out of previous, C is added to the
                        // session, and A is left over to be removed below.
                        for (int i = 0; i < _targets.Count; i++)
                        {
                                if (!_previousTargets.Remove(_targets[i]))
                                {
                                        _session.Value.PossibleDefendTargets.Add(_targets[i]);
                                }
                        }

                        // Whatever is left in _previousTargets was present last update but is
                        // missing now.
                        foreach (IOffender toRemove in _previousTargets)
                        {
                                _session.Value.PossibleDefendTargets.Remove(toRemove);
                        }

                        // The previous set is rebuilt from this update's list so that the next
                        // update diffs against it.
                        _previousTargets.Clear();
                        for (int i = 0; i < _targets.Count; i++)
                        {
                                _previousTargets.Add(_targets[i]);
                        }
                }
        }
}
