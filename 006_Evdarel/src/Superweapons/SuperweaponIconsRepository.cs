/*
 * Asset holding per-weapon sprites plus one empty icon. Lookups scan the serialized list for the
 * first entry whose weapon matches.
 */
using System;
using System.Collections.Generic;
using Evdarel.Rockets;
using UnityEngine;

namespace Evdarel.Superweapons
{
	[CreateAssetMenu(
		menuName = "FS/Superweapons/Icons repository",
		fileName = "SuperweaponIconsRepository")]
	public sealed class SuperweaponIconsRepository : ScriptableObject
	{
		[SerializeField] private Sprite _emptyIcon = null;
		[SerializeField] private List<SuperweaponIconData> _data = null;

		public Sprite EmptyIcon => _emptyIcon;

		public Sprite GetPlusIcon(WeaponType weapon)
		{
			// Find returns a default struct when nothing matches, so an unlisted weapon yields a
			// null sprite rather than an exception.
			return _data.Find(item => item.Weapon == weapon).PlusIcon;
		}

		public Sprite GetReadyIcon(WeaponType weapon)
		{
			return _data.Find(item => item.Weapon == weapon).ReadyIcon;
		}

		/// <summary>
		/// Serializable so that Unity can store and edit the list entries on the asset.
		/// </summary>
		[Serializable]
		private struct SuperweaponIconData
		{
			[SerializeField] private WeaponType _weapon;
			[SerializeField] private Sprite _plusIcon;
			[SerializeField] private Sprite _readyIcon;

			public WeaponType Weapon => _weapon;
			public Sprite PlusIcon => _plusIcon;
			public Sprite ReadyIcon => _readyIcon;
		}
	}
}
