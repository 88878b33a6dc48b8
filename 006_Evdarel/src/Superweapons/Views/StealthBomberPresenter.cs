/*
 * Toggles a rocket view's stealth effect from its offender's game action. The view enters stealth
 * when the attack leg becomes active and exits when the return leg does. Both subscriptions live
 * in one CompositeDisposable, which Dispose releases.
 */
using System;
using Evdarel.GameActions;
using Evdarel.Rockets.Offenders;
using Evdarel.Rockets.View;
using Evdarel.Utilities;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.Views
{
	[UsedImplicitly]
	public sealed class StealthBomberPresenter : IDisposable
	{
		private readonly CompositeDisposable _disposables;

		public StealthBomberPresenter(IOffender model, RocketView view)
		{
			_disposables = new CompositeDisposable();

			// StealthView must sit on the same GameObject as the RocketView.
			var stealthView = view.GetComponent<StealthView>();
			model.Action.WhenType(GameActionType.Attack)?.GetProperty<bool>(nameof(IGameAction.IsActive))
				.IsTrue()
				.Subscribe(_ => stealthView.Enter())
				.AddTo(_disposables);
			model.Action.WhenType(GameActionType.Return).GetProperty<bool>(nameof(IGameAction.IsActive))
				.IsTrue()
				.Subscribe(_ => stealthView.Exit())
				.AddTo(_disposables);
		}

		public void Dispose()
		{
			_disposables.Dispose();
		}

		public sealed class Factory :
			PlaceholderFactory<IOffender, RocketView, StealthBomberPresenter> { }
	}
}
