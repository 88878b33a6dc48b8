/*
 * Watches every player's superpower alive flag and ends the match when a side has lost. Init must
 * run after the session storage holds a session. It subscribes to players already present and to
 * players added later, then registers with the loop manager for per-frame updates. If the local
 * player's superpower dies, the match is reported as a loss. If the count of living opponents
 * reaches zero, it is reported as a win. While peace is possible, OnUpdate also checks for rockets
 * once per interval and reports a TrueWin when no player has any left. Reporting clears persistent
 * save data and hands a MatchResult to MatchResultReporter. Dispose drops the alive-flag
 * subscriptions and the loop subscription.
 */
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.MVRP.Storage;
using Evdarel.Data.PersistentData;
using Evdarel.Game.Session;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Game
{
    [UsedImplicitly]
    public sealed class MatchEndTracker : IGameInitializable, System.IDisposable, IUpdateable
    {
        /// <summary>
        /// Seconds that must build up in _trueEndingPollTimer before the rocket check runs.
        /// OnUpdate subtracts 1 after each check that passes this threshold.
        /// </summary>
        const float TRUE_ENDING_POLL_FREQUENCY = 1;
        public int UpdatePriority => 0;

        private readonly ILoopManager _loopManager;
        
        private readonly MatchResultReporter _matchResultReporter;
        private readonly ISuperpowersReader _superpowersReader;
        private readonly IPersistentDataAccess<PersistentGameSave> _persistence;

        private readonly ISingletonStorage<IGameSession> _sessionStorage;
        private readonly ISingletonStorage<IStateOfWar> _stateOfWar;

        private readonly CompositeDisposable _disposable;

        /// <summary>
        /// Counts players whose superpower id differs from the session's selected one and who were
        /// alive when first observed. OnPlayerDied decrements it, and reaching zero reports a win.
        /// </summary>
        private int _opponentsAlive;
        /// <summary>
        /// Builds up frame deltaTime between rocket checks.
        /// </summary>
        private float _trueEndingPollTimer;

        private IGameSession _session;

        public MatchEndTracker(MatchResultReporter matchResultReporter,
            ISingletonStorage<IGameSession> sessionStorage, ISingletonStorage<IStateOfWar> stateOfWar, 
            ISuperpowersReader superpowersReader, IPersistentDataAccess<PersistentGameSave> persistence, ILoopManager loopManager)
        {
            _matchResultReporter = AssertNotNull(matchResultReporter);
            _superpowersReader = AssertNotNull(superpowersReader);
            _sessionStorage = AssertNotNull(sessionStorage);
            _stateOfWar = AssertNotNull(stateOfWar);
            _persistence = AssertNotNull(persistence);
            _loopManager = AssertNotNull(loopManager);
            _disposable = new CompositeDisposable();
        }

        /// <summary>
        /// The session is read once and kept for every later callback. ObserveAdd covers players
        /// who join after this call, and the loop covers those already present.
        /// </summary>
        public void Init()
        {
            _session = _sessionStorage.Value;
            var players = _session.GetCollection<Players.IPlayer>(nameof(IGameSession.Players));
            players.ObserveAdd().Subscribe(e => ObservePlayerDefeat(e.Value)).AddTo(_disposable);
            for (int i = 0; i < players.Count; i++)
            {
                ObservePlayerDefeat(players[i]);
            }
            
            _loopManager.SubscribeTimeDependant(this);
        }

        public void Dispose()
        {
            _disposable.Dispose();
            _loopManager.UnsubscribeTimeDependant(this);
        }

        /// <summary>
        /// A player whose superpower id differs from the selected one and is already dead is
        /// skipped entirely: it is neither counted nor watched. For example, three opponents with
        /// one already dead leave _opponentsAlive at 2. The player holding the selected superpower
        /// is always watched but never counted. Only false values of IsAlive reach OnPlayerDied.
        /// </summary>
        private void ObservePlayerDefeat(Players.IPlayer player)
        {
            if (_session.Description.SelectedSuperpower != player.Superpower.StaticData.SuperpowerId)
            {
                if (!player.Superpower.IsAlive)
                {
                    return;
                }
                
                _opponentsAlive++;
            }

            player.Superpower.GetProperty<bool>(nameof(ISuperpower.IsAlive))
                .Where(v => !v)
                .Subscribe(alive => OnPlayerDied(player))
                .AddTo(_disposable);
        }

        private void OnPlayerDied(Players.IPlayer player)
        {
            // The local player is identified by LocalPlayerIndex here. A local death reports Lose
            // without touching the opponent count.
            if (player == _session.Players[_session.LocalPlayerIndex])
            {
                ReportMatchResult(GameResult.Lose);
            }
            else if (--_opponentsAlive == 0)
            {
                ReportMatchResult(GameResult.Win);
            }
        }

        private void ReportMatchResult(GameResult resultCode)
        {
            // The name comes from looking up the local player's superpower id in the superpowers
            // reader. The opponent count is the number of bot setups in the session description.
            var result = new MatchResult(resultCode, _superpowersReader.GetById(_session.Players[_session.LocalPlayerIndex].Superpower.StaticData.SuperpowerId).Name,
                                         _session.Description.HardcoreMode, _session.Description.BotsSetup.Length);
            // Persistent save data is cleared before the reporter is notified.
            _persistence.Clear();
            _matchResultReporter.OnMatchResult(result);
            
        }

        public void OnUpdate(float deltaTime)
        {
            // The timer advances on every frame, even on frames that return early.
            _trueEndingPollTimer += deltaTime;

            // A missing state of war counts as peace being possible. Once peace is impossible, the
            // tracker unsubscribes for good, so a TrueWin can no longer be reported.
            if (!(_stateOfWar.Value?.IsPeacePossible ?? true))
            {
                _loopManager.UnsubscribeTimeDependant(this);
                return;
            }
            
            // For example, with 0.4-second frames the timer reads 0.4, 0.8, then 1.2. The check
            // runs at 1.2, and 0.2 carries over to the next interval.
            if (_trueEndingPollTimer <= TRUE_ENDING_POLL_FREQUENCY)
            {
                return;
            }

            _trueEndingPollTimer -= 1;
            
            for (int i = 0, imax = _session.Players.Count; i < imax; i++)
            {
                // A single player holding any rocket postpones the true ending until the next
                // check.
                if (_session.Players[i].Superpower.GetTotalRocketCount() > 0)
                {
                    return;
                }
            }
            
            // Unsubscribing before reporting stops later frames from reporting a second TrueWin.
            _loopManager.UnsubscribeTimeDependant(this);
            ReportMatchResult(GameResult.TrueWin);
        }
    }
}
