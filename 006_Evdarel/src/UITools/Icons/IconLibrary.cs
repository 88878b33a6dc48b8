/*
 * Flattens a list of icon resources into one name-to-sprite dictionary and serves lookups by name.
 */
using System.Collections.Generic;
using Evdarel.Utilities.Logging;
using UnityEngine;

namespace Evdarel.UITools.Icons
{
	public class IconLibrary
	{
		private readonly Dictionary<string, Sprite> _icons;

		public IconLibrary(List<IconsResource> icons)
		{
			_icons = new Dictionary<string, Sprite>();

			for (int resourceIndex = 0; resourceIndex < icons.Count; resourceIndex++)
			{
				for (int iconIndex = 0; iconIndex < icons[resourceIndex].Icons.Count; iconIndex++)
				{
					IconsResourceEntry icon = icons[resourceIndex].Icons[iconIndex];
					// Because this assigns through the indexer, a duplicate name keeps the sprite
					// of the last resource and entry without error.
					_icons[icon.Name] = icon.Sprite;
				}
			}
		}

		public Sprite GetIcon(string key)
		{
			if (_icons.TryGetValue(key, out Sprite icon))
			{
				return icon;
			}

			// A missing key logs a warning and returns null instead of throwing. A null key still
			// throws inside TryGetValue.
			BlindLog.Warning("Trying to get non-existing icon: " + key);
			return null;
		}

		public IEnumerable<string> GetAllKeys()
		{
			return _icons.Keys;
		}
	}
}
