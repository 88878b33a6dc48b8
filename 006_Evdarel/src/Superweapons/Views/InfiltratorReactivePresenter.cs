/*
 * Shows a view for each infiltrator pod spatial action. When the storage adds one, a weapon view
 * is created once the repository supplies a view factory. The view is placed at the action's start
 * and stored under that action. Removing the action drops its entry. Dispose unsubscribes from the
 * storage and disposes every remaining view.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Rockets;
using Evdarel.SpatialTargetActions;
using Evdarel.Utilities;
using JetBrains.Annotations;
using UniRx;

namespace Evdarel.Superweapons.Views
{
	[UsedImplicitly]
	public sealed class InfiltratorReactivePresenter : IDisposable
	{
	    private readonly IEntitiesStorage<ISpatialTargetAction> _spatialActions;
	    private readonly WeaponViewRepository _weaponRepository;

	    private readonly DictionaryDisposable<ISpatialTargetAction, IDisposable> _weaponView;

		public InfiltratorReactivePresenter(IEntitiesStorage<ISpatialTargetAction> spatialActions, WeaponViewRepository weaponRepository)
		{
			_spatialActions = spatialActions.AssertNotNull(nameof(spatialActions));
			_weaponRepository = weaponRepository.AssertNotNull(nameof(weaponRepository));

			_weaponView = new DictionaryDisposable<ISpatialTargetAction, IDisposable>();

			_spatialActions.Added += OnSpatialActionAdded;
			_spatialActions.Removed += OnSpatialActionRemoved;
		}

		private void OnSpatialActionAdded(ISpatialTargetAction spatialAction)
		{
			// Any spawn type other than InfiltratorPod is ignored.
			if(spatialAction.SpawnType != SpawnType.InfiltratorPod)
				return;

			_weaponRepository.Subscribe(viewFactory =>
			{
				var weaponView = viewFactory
					.Create(new WeaponTypeLevel(WeaponType.Infiltrators_CHILD, 0));
				var transform = weaponView.transform;
				transform.position = spatialAction.Start;
				// The view's up axis points radially out from the world origin. For example, a
				// start of (0,0,5) gives an up of (0,0,1).
				transform.up = spatialAction.Start.normalized;

				_weaponView.Add(spatialAction, weaponView);
			});
		}

		private void OnSpatialActionRemoved(ISpatialTargetAction spatialAction)
		{
			_weaponView.Remove(spatialAction);
		}

		public void Dispose()
		{
			_spatialActions.Added -= OnSpatialActionAdded;
			_spatialActions.Removed -= OnSpatialActionRemoved;
			_weaponView.Dispose();
		}
	}
}
