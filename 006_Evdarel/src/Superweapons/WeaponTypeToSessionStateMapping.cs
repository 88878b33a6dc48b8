/*
 * Maps each superweapon type to the game session state entered while it is pending, and the map is
 * built once in the constructor. CobaltBomb, IronDome and KaliStorm map to SuperweaponPending.
 * Every other listed weapon maps to AttackSuperweaponPending.
 */
using System.Collections.Generic;
using Evdarel.Game.State;
using Evdarel.Rockets;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Superweapons
{
	[UsedImplicitly]
	public sealed class WeaponTypeToSessionStateMapping
	{
		private readonly IReadOnlyDictionary<WeaponType, GameSessionStateType> _mapping;

		public GameSessionStateType GetSessionStateForWeapon(WeaponType weapon)
		{
			// An unlisted weapon, for example Infiltrators_CHILD, falls back to Idle and logs an
			// error rather than throwing.
			if (!_mapping.TryGetValue(weapon, out var result))
			{
				result = GameSessionStateType.Idle;
				Debug.LogError($"No state specified for the weapon: {weapon}! " +
					"Add it to `WeaponTypeToSessionStateMapping`");
			}

			return result;
		}

		public WeaponTypeToSessionStateMapping()
		{
			// Keys are compared with WeaponTypeComparer, the same comparer
			// SuperweaponControllerProvider uses. A duplicate key in this initializer would throw
			// at construction.
			var mapping =
				new Dictionary<WeaponType, GameSessionStateType>(WeaponTypeComparer.Instance)
				{
					{ WeaponType.Tsar, GameSessionStateType.AttackSuperweaponPending },
					{ WeaponType.DirtyBomb, GameSessionStateType.AttackSuperweaponPending },
					{ WeaponType.CobaltBomb, GameSessionStateType.SuperweaponPending },
					{ WeaponType.StealthBomber, GameSessionStateType.AttackSuperweaponPending },
					{ WeaponType.Infiltrators, GameSessionStateType.AttackSuperweaponPending },
					{ WeaponType.SemeyLauncher, GameSessionStateType.AttackSuperweaponPending },
					{ WeaponType.HypersonicMissile, GameSessionStateType.AttackSuperweaponPending },
					{ WeaponType.Damascus, GameSessionStateType.AttackSuperweaponPending },
					{ WeaponType.IronDome, GameSessionStateType.SuperweaponPending },
					{ WeaponType.KaliStorm, GameSessionStateType.SuperweaponPending },
					{ WeaponType.Trident, GameSessionStateType.AttackSuperweaponPending },
					{ WeaponType.SolarLaser, GameSessionStateType.AttackSuperweaponPending },
				};
			_mapping = mapping;
		}
	}
}
