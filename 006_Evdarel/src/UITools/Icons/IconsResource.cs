/*
 * A Unity asset holding a named list of icon entries, editable in the inspector and creatable from
 * the asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evdarel.UITools.Icons
{
	[CreateAssetMenu(fileName = "IconsResource.asset",
		menuName = "FS/Icons resource")]
	public class IconsResource : ScriptableObject
	{
		[SerializeField]
		private string _name;

		[SerializeField]
		private List<IconsResourceEntry> _icons;

		public string Name => _name;
		public IReadOnlyList<IconsResourceEntry> Icons => _icons;

		public void SetIcons(IEnumerable<IconsResourceEntry> icons)
		{
			// The sequence is copied into a new list, so later changes to the source do not reach
			// the asset.
			_icons = new List<IconsResourceEntry>(icons);

		}

	}
}
