/*
 * Runs the scan ability for the local player: it sets the game session's scanning flag, then
 * clears it after a duration read once from the data repository. Scans requested for other
 * superpowers are ignored.
 */
using System.Collections;
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Storage;
using Evdarel.Game.Session;
using Evdarel.Session;
using UnityEngine;

namespace Evdarel.Ability
{
    public sealed class ScanAbilityService
    {
        public ScanAbilityService(
            ICoroutineDispatcher coroutineDispatcher,
            IDataRepositoryReader dataReader,
            ISingletonStorage<IGameSession> gameSession,
            ISingletonStorage<ISession> session)
        {
            _coroutineDispatcher = coroutineDispatcher.AssertNotNull(nameof(coroutineDispatcher));
            _gameSession = gameSession.AssertNotNull(nameof(gameSession)).Value;
            _localSuperpowerId = session.AssertNotNull(nameof(session)).Value.GameSessionDescription.SelectedSuperpower;
            dataReader.AssertNotNull(nameof(dataReader));
            float scanDuration = dataReader.Read(" Abilities", "Scan Time").GetFloat();
            _scanDuration = new WaitForSeconds(scanDuration);
        }

        public void Execute(int superpowerId)
        {
            if (_localSuperpowerId != superpowerId)
            {
                return;
            }

            _gameSession.IsScanning = true;
            // Stops any running scan first, so a repeat restarts the timer: with a 5-second
            // duration, scans at 0 and 2 keep IsScanning true until 7. A stopped coroutine never
            // reaches the reset in Scan, so the flag does not drop early.
            _coroutineDispatcher.Stop(_coroutineId);
            _coroutineId = _coroutineDispatcher.RunPausable(Scan());
        }

        private IEnumerator Scan()
        {
            yield return _scanDuration;
            _gameSession.IsScanning = false;
            _coroutineId = -1;
        }

        private readonly ICoroutineDispatcher _coroutineDispatcher;
        private readonly IGameSession _gameSession;
        private readonly int _localSuperpowerId;
        private long _coroutineId;
        private readonly YieldInstruction _scanDuration;
    }
}
