/*
 * Rebuilds the achievement list from scratch on each update. It returns every previous row to the
 * pool, then spawns, parents and fills one row per achievement, in order.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Achievements;
using UnityEngine;
using Zenject;

namespace Evdarel.Superpowers.View
{
	public sealed class SuperpowerAchievementsWidget : MonoBehaviour
	{
		[SerializeField] private Transform _itemsParent;
		
		private SuperpowerAchievementItem.Pool _itemsPool;
		private List<SuperpowerAchievementItem> _spawnedItems;

		[Inject]
		private void Init(SuperpowerAchievementItem.Pool itemsPool)
		{
			_itemsPool = itemsPool.AssertNotNull();
		}

		private void Awake()
		{
			// The list is created in Awake, so UpdateAchievements must not run before the object
			// has awoken.
			_spawnedItems = new List<SuperpowerAchievementItem>();
		}
		
		public void UpdateAchievements(IList<AchievementInfo> achievements)
		{
			for (int i = 0; i < _spawnedItems.Count; i++)
			{
				_itemsPool.Despawn(_spawnedItems[i]);
			}
			_spawnedItems.Clear();
			
			for (int i = 0; i < achievements.Count; i++)
			{
				SuperpowerAchievementItem item = _itemsPool.Spawn();
				// Passing false keeps the row's local layout values instead of preserving its
				// world position under the new parent.
				item.transform.SetParent(_itemsParent, false);
				item.UpdateAchievement(achievements[i]);
				_spawnedItems.Add(item);
			}
		}
	}
}
