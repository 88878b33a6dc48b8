/*
 * Defines the serializable model of a solar laser superweapon. It holds its owning superpower and
 * target, positions for its start and flight, a target altitude, an attack length, its orbital
 * weapon stage, and the game action it is currently running.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using Evdarel.Superpowers;
using UnityEngine;

namespace Evdarel.Superweapons.SolarLaser
{
    public interface ISolarLaser : ISerializableModel
    {
        ISuperpower Owner { get; }
        Vector3 Target { get; }

        /// <summary>
        /// Of the four vector and float properties, only StartPosition and FlightTarget can be set;
        /// all four carry PutToStub and DoNotInit.
        /// </summary>
        [PutToStub]
        [DoNotInit]
        Vector3 StartPosition { get; set; }

        [PutToStub]
        [DoNotInit]
        Vector3 FlightTarget { get; set; }

        [PutToStub]
        [DoNotInit]
        float TargetAltitude { get; }

        [PutToStub]
        [DoNotInit]
        float AttackLength { get; }

        OrbitalWeaponStage Stage { get; set; }

        IGameAction CurrentAction { get; set; }
    }
}
