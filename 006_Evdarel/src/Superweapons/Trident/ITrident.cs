/*
 * Defines the serializable model of a trident superweapon. It holds its owner and target, flight
 * and elevation targets, its orbital weapon stage, its current game action, missiles left and a
 * shooting order.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using Evdarel.Superpowers;
using System.Collections.Generic;
using UnityEngine;

namespace Evdarel.Superweapons.Trident
{
    public interface ITrident : ISerializableModel
    {
        ISuperpower Owner { get; }
        Vector3 Target { get; }
        [PutToStub]
        [DoNotInit]
        Vector3 FlightTarget { get; }
        [PutToStub]
        [DoNotInit]
        Vector3 ElevationTarget { get; }
        OrbitalWeaponStage Stage { get; set; }
        /// <summary>
        /// Unlike the solar laser model, CurrentAction here is marked InitExplicitly.
        /// </summary>
        [InitExplicitly]
        IGameAction CurrentAction { get; set; }

        int MissilesLeft { get; set; }

        /// <summary>
        /// ShootingOrder is settable, as a whole list of ints.
        /// </summary>
        [PutToStub]
        [DoNotInit]
        IList<int> ShootingOrder { get; set; }
    }
}
