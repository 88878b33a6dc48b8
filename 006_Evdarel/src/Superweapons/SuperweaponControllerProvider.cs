/*
 * Indexes every injected superweapon controller by its weapon type, so callers can fetch one by
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using Evdarel.Rockets;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;

namespace Evdarel.Superweapons
{
	[UsedImplicitly]
	public sealed class SuperweaponControllerProvider
	{
		private readonly Dictionary<WeaponType, ISuperweaponController> _lookup;

		public SuperweaponControllerProvider(ISuperweaponController[] superweaponControllers)
		{
			// ToDictionary throws if two controllers report the same Superweapon, so each type
			// must have exactly one controller.
			_lookup = superweaponControllers.ToDictionary(
				s => s.Superweapon, s => s, WeaponTypeComparer.Instance);
		}

		public ISuperweaponController Get(WeaponType weaponType)
		{
			if (!_lookup.TryGetValue(weaponType, out var controller))
			{
				// An unknown type falls back to the first stored controller and logs a warning,
				// instead of returning null. First throws if no controllers were injected.
				controller = _lookup.Values.First();
				BlindLog.Warning(
					"Specified superweapon is not implemented yet. Instead have this one: " +
					$"{controller.Superweapon}");
			}

			return controller;
		}
	}
}
