/*
 * Singleton serializable state of a running session. It holds selected nations, defend targets,
 * players with the local player's index, a scanning flag, the chosen superweapon and a read-only
 * description.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Players;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;

namespace Evdarel.Game.Session
{
    [Singleton]
    public interface IGameSession : ISerializableModel
    {
        IList<INation> SelectedNations { get; set; }
        IList<IOffender> PossibleDefendTargets { get; set; }
        IList<IPlayer> Players { get; set; }
        int LocalPlayerIndex { get; set; }
        bool IsScanning { get; set; }

        [DoNotInit]
        IGameSessionDescription Description { get; }

        WeaponType SelectedSuperweapon { get; set; }

        /// <summary>
        /// Returns nothing; the available action names go into the set the caller passes.
        /// </summary>
        void GetAvailableActions(HashSet<string> actions);
    }
}
