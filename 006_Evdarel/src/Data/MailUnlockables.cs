/*
 * Reads the mail-unlockable superpower and superweapon lists from the data repository once, at
 * construction. Superpower entries stay as strings, and superweapon entries are converted to
 * WeaponType values.
 */
using System.Collections.Generic;
using System.Linq;
using Ralvevik.DataManagement;
using Evdarel.Rockets;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;

namespace Evdarel.Data
{
	[UsedImplicitly]
	public sealed class MailUnlockables :IMailUnlockables
	{
		public IReadOnlyList<WeaponType> SuperweaponsNames { get; }

		public IReadOnlyList<string> SuperpowerNames { get; }

		public MailUnlockables(IDataRepositoryReader dataReader)
		{
			SuperpowerNames = dataReader.Read("InitialValues", "MailSuperpowers").Values;
			IReadOnlyList<string> superweapons = dataReader.Read("InitialValues", "MailSuperweapons").Values;
			var convertedSuperweapons = new List<WeaponType>();
			for (int i = 0; i < superweapons.Count; i++)
			{
				// Enum.TryParse without ignoreCase is case-sensitive and also accepts numeric
				// strings. Entries that fail are logged and dropped, so SuperweaponsNames can be
				// shorter than the source list.
				if (System.Enum.TryParse(superweapons[i], out WeaponType item))
				{
					convertedSuperweapons.Add(item);
				}
				else
				{
					BlindLog.Error("Failed to parse unlockable superweapon: " + superweapons[i]);
				}
			}

			SuperweaponsNames = convertedSuperweapons;
		}

		public bool IsSuperpowerUnlockableByMail(string countryName)
		{
			// This is an exact, case-sensitive string match against the stored names.
			return SuperpowerNames.Any(a => a == countryName);
		}
	}
}
