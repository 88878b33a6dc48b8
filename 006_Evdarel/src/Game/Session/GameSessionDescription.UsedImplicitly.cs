/*
 * Snapshots a session config. The constructor copies the scalar settings and turns each list into
 * a new array, so later edits to the config's lists do not reach this object. GameSave can change
 * after construction only through ClearGameSave, and BonusResearch is set only in the constructor.
 */
#region

using System;
using System.Linq;
using Evdarel.Rockets;
using Vector3 = UnityEngine.Vector3;

#endregion

namespace Evdarel.Game.Session
{
    public sealed class GameSessionDescription : IGameSessionDescription
    {
        public int SelectedSuperpower { get; set; }

        public bool HardcoreMode { get; set; }


        public RemotePlayerSetup[] BotsSetup { get; set; }

        public String GameSave { get; private set; }

        public int[] BonusResearch { get; }

        public WeaponType[] SelectedSuperweapons { get; set; }

        public Vector3 CameraPosition { get; set; }

        #region Constructors

        /// <summary>
        /// Creates a new session descriptor
        /// </summary>
        public GameSessionDescription(IGameSessionConfig config)
        {
            SelectedSuperpower = config.SelectedSuperpower;
            HardcoreMode = config.HardcoreMode;
            BotsSetup = config.BotsSetup.ToArray();
            GameSave = config.GameSave;
            BonusResearch = config.BonusResearch.ToArray();
            SelectedSuperweapons = config.SelectedSuperweapons.ToArray();
            
            CameraPosition = config.CameraPosition;
        }

        public void ClearGameSave()
        {
            GameSave = null;
        }

        #endregion
    }
}
