/*
 * Array-based description of a session. GameSave and BonusResearch are read-only here, and
 * ClearGameSave is the only member that drops the save.
 */
using Evdarel.Rockets;
using UnityEngine;

namespace Evdarel.Game.Session
{
    public interface IGameSessionDescription
    {
        int SelectedSuperpower { get; set; }
        bool HardcoreMode { get; set; }
        RemotePlayerSetup[] BotsSetup { get; set; }
        string GameSave { get; }
        int[] BonusResearch { get; }
        WeaponType[] SelectedSuperweapons { get; set; }
        Vector3 CameraPosition { get; set; }

        void ClearGameSave();
    }
}
