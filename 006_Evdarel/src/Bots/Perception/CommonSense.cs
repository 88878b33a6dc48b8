/*
 * Supplies bot tuning thresholds, read once from the data repository in the constructor, and
 * blends some of them between early-game and late-game values by play time. MinRocketsRatio,
 * HealthyAmountOfNations and CriticalAmountOfNations read the play-time progress toward the
 * late-game start on every access, so their values change as the match runs. MinResearchRatio and
 * the pact values stay fixed.
 */
using Evdarel.Game;
using Evdarel.Game.PlayTime;
using JetBrains.Annotations;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using UnityEngine;

namespace Evdarel.Bots.Perception
{
    [UsedImplicitly]
    public sealed class CommonSense
    {
        private readonly PlayTimeStorage _playTimeStorage;
        private readonly float _earlyGameMinRocketsRatio;
        private readonly float _lateGameMinRocketsRatio;
        private readonly int _earlyGameHealthyAmountOfNations;
        private readonly int _lateGameHealthyAmountOfNations;
        private readonly float _lateGameBeginning;

        public float MinResearchRatio { get; }

        public float MinRocketsRatio
        {
            get
            {
                // Mathf.Lerp clamps its t to 0..1, so before the start this yields the early value
                // and past it the late one; for example early 0.4, late 1.0 and progress 0.5 give
                // 0.7.
                float timeInGame = _playTimeStorage.Value.GetProgressTowardGameTime(_lateGameBeginning);
                return Mathf.Lerp(_earlyGameMinRocketsRatio, _lateGameMinRocketsRatio,
                    timeInGame);
            }
        }

        public int HealthyAmountOfNations
        {
            get
            {
                var timeInGame = _playTimeStorage.Value.GetProgressTowardGameTime(_lateGameBeginning);
                // Rounding happens after interpolation: early 5, late 1 and progress 0.75 give
                // 2.0, so 2 nations.
                return Mathf.RoundToInt(Mathf.Lerp(_earlyGameHealthyAmountOfNations, _lateGameHealthyAmountOfNations,
                    timeInGame));
            }
        }

        public int CriticalAmountOfNations
        {
            get
            {
                float timeInGame = _playTimeStorage.Value.GetProgressTowardGameTime(_lateGameBeginning);
                // One nation counts as critical only until progress reaches 1; from then on the
                // threshold drops to 0.
                if (timeInGame < 1)
                {
                    return 1;
                }

                return 0;
            }
        }

        public float PactAttackIncentive { get; }
        public float PactAttackTimeout { get; }

        public CommonSense(PlayTimeStorage playTimeStorage, IDataRepositoryReader dataReader)
        {
            _playTimeStorage = playTimeStorage.AssertNotNull(nameof(playTimeStorage));

            _earlyGameMinRocketsRatio = dataReader.Read(" Bots", "Common Sense Min Rockets Ratio").GetFloat();
            _lateGameMinRocketsRatio = dataReader.Read(" Bots", "Late Game Min Rockets Ratio").GetFloat();
            MinResearchRatio = dataReader.Read(" Bots", "Common Sense Min Research Ratio").GetFloat();
            _earlyGameHealthyAmountOfNations = dataReader.Read(" Bots", "Common Sense Min Nations").GetInt();
            _lateGameHealthyAmountOfNations = dataReader.Read(" Bots", "Late Game Min Nations").GetInt();
            // The getters measure progress against this value, so it sets where the late-game
            // values fully take over.
            _lateGameBeginning = dataReader.Read(" Bots", "Early And Mid Game Length").GetFloat();
            PactAttackIncentive = dataReader.Read(" Bots", "Pact Attack Incentive").GetFloat();
            PactAttackTimeout = dataReader.Read(" Bots", "Pact Attack Timeout").GetFloat();
        }
    }
}
