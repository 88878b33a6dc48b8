/*
 * Asset mapping superpower names to the superweapon each one owns.
 */
using System.Collections.Generic;
using Evdarel.Rockets;
using Ralvevik.BlindUtilities.Attributes;
using UnityEngine;

namespace Evdarel.Superweapons
{
	[CreateAssetMenu(
		menuName = "FS/Superweapons/Superweapons bindings",
		fileName = "SuperweaponsBindingsRepository")]
	public sealed class SuperweaponsBindingsRepository : ScriptableObject
	{
		[SerializeField, OneLineProperty] private List<SuperweaponBinding> _bindings = null;

		public IReadOnlyList<SuperweaponBinding> Bindings => _bindings;

		public WeaponType GetSuperweaponForSuperpower(string superpowerName)
		{
			// Names are compared exactly, and only the first binding that matches is used.
			return _bindings.Find(binding => binding.Superpower == superpowerName).Superweapon;
		}
	}
}
