/*
 * Turns a term key into an I2 LocalizedString under a fixed category prefix.
 */
using I2.Loc;
using JetBrains.Annotations;

namespace Evdarel.Localization
{
	public static class LocalizationExtensions
	{
		public static LocalizedString Localized(this string key)
		{
			return new LocalizedString("Tabellenblatt1/" + key);
		}
	}
}
