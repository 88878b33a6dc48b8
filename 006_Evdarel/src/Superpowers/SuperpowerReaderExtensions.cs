/*
 * Finds superpower data by exact name, with a linear scan that returns the first match. It gives
 * null, or -1 for the id, when no name matches.
 */
namespace Evdarel.Superpowers
{
	public static class SuperpowerReaderExtensions
	{
		public static int GetSuperpowerId(this ISuperpowersReader reader, string superpowerName)
		{
			return reader.GetByName(superpowerName)?.SuperpowerId ?? -1;
		}
		
		public static ISuperpowerData GetByName(this ISuperpowersReader reader, string superpowerName)
		{
			for (var index = 0; index < reader.AvailableSuperpowers.Count; index++)
			{
				var power = reader.AvailableSuperpowers[index];
				
				if (power.Name == superpowerName)
				{
					return power;
				}
			}

			return null;
		}
	}
}
