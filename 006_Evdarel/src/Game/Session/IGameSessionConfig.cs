/*
 * Singleton setup for a session: selected superpower, enemy count, hardcore mode, superweapons,
 * bonus research, bot setups, a game save string and the camera position.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.Rockets;
using UnityEngine;

namespace Evdarel.Game.Session
{
    [Singleton]
    public interface IGameSessionConfig : IModel
    {
        [PutToStub]
        int SelectedSuperpower { get; set; }

        [InitExplicitly]
        int EnemiesCount { get; set; }
        bool HardcoreMode { get; set; }

        /// <summary>
        /// IGameSessionDescription exposes this list and BonusResearch as arrays instead of lists.
        /// </summary>
        [InitExplicitly]
        IList<WeaponType> SelectedSuperweapons { get; set; }
        
        [InitExplicitly]
        IList<int> BonusResearch { get; set; }
        IList<RemotePlayerSetup> BotsSetup { get; set; }
        [DoNotInit]
        [PutToStub]
        string GameSave { get; set; }

        [DoNotInit]
        [PutToStub]
        Vector3 CameraPosition { get; set; }

        void SetRandomOpponents();
    }
}
