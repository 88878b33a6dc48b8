/*
 * Binds one nation model to a pooled nation view and to its country's tile, then keeps both in
 * step through subscriptions. Binding looks up the owner's display data and the player's chosen
 * superpower, then sets up the nation view, the silo feeds and the tile in that order. A nation's
 * action is shown for the player's own nations, or for others once the player's "StatusColoring"
 * effect is on. Disposal returns the view to the pool and switches the tile border off.
 */
using System.Linq;
using Ralvevik.MVRP.Model;
using Evdarel.Countries;
using Evdarel.Data;
using Evdarel.GameActions;
using Evdarel.Game.Session;
using Evdarel.Session;
using Evdarel.Superpowers;
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Storage;
using Evdarel.Game;
using Evdarel.Research.Effects;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using JetBrains.Annotations;
using UniRx;
using Zenject;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Nations
{
	// ReSharper disable once UnusedType.Global
	[UsedImplicitly]
	public partial class NationReactivePresenter : ReactivePresenter<NationModel>
	{
		private readonly NationView.Pool _pool;
		private readonly IEntitiesStorage<ISuperpower> _superpowers;
		private readonly ISingletonStorage<ISession> _sessionStorage;
		private readonly ISuperpowersReader _superpowerDataRepository;
		private readonly ICountriesViewRepository _countriesViewRepository;
		private readonly IGameSession _gameSession;

		private ICountry _country;
		private NationSilos _silos;
		private NationView _nationView;
		private TileView _tileView;
		/// <summary>
		/// Disposed both when the presenter is disposed and when an action model it tracks is
		/// disposing.
		/// </summary>
		private CompositeDisposable _actionHandlers;

		public NationReactivePresenter(NationModel model) : base(model) { }

		[Inject]
		public NationReactivePresenter(
			ICountriesViewRepository countriesViewRepository,
			ISuperpowersReader repository,
			NationView.Pool viewPool,
			NationModel model,
			IEntitiesStorage<ISuperpower> superpowers,
			ISingletonStorage<IGameSession> gameSessionStorage,
			ISingletonStorage<ISession> sessionStorage) : this(model)
		{
			_pool = viewPool.AssertNotNull();
			_superpowers = superpowers.AssertNotNull();
			_superpowerDataRepository = repository.AssertNotNull();
			_countriesViewRepository = countriesViewRepository.AssertNotNull();
			_sessionStorage = sessionStorage.AssertNotNull();
			// The game session is read once here and reused for every later subscription.
			_gameSession = gameSessionStorage.AssertNotNull().Value;
		}

		protected override void BindDataSourceImpl(NationModel model)
		{
			var superpowerData = _superpowerDataRepository.GetById(model.Owner);
			var playerSuperpowerId = _sessionStorage.Value.GameSessionDescription.SelectedSuperpower;
			// The player's superpower is found by the id selected in the session description; its
			// effects blackboard drives action visibility.
			var playerSuperpower = _superpowers.FirstOrDefault(s => s.StaticData.SuperpowerId == playerSuperpowerId);
			var blackboard = playerSuperpower.Effects;
			var isPlayerSuperpower = model.Owner == playerSuperpowerId;
			_country = model.Country;
			_silos = model.Silos;
			SetupNationView(model, blackboard, isPlayerSuperpower);
			SetupSilos(model, playerSuperpower);
			SetupTileView(model, superpowerData);
		}

		private void SetupNationView(INation model, EffectsBlackboard blackboard, bool isPlayerSuperpower)
		{
			var statusColoring = blackboard.Get<bool>("StatusColoring");
			// Only nations hidden from the player need to watch for "StatusColoring" turning on
			// later.
			if (!statusColoring && !isPlayerSuperpower)
			{
				blackboard.ValueModified += CheckStatusColoringState;
				// Removes the handler when the subscriptions are disposed, in case the flag never
				// turned on.
				Disposable.Create(() => blackboard.ValueModified -= CheckStatusColoringState)
					.AddTo(Subscriptions);
			}
			_nationView = _pool.Spawn();
			// Example: a rival nation with status coloring off starts with its action hidden.
			_nationView.SetActionVisible(isPlayerSuperpower || statusColoring);
			_nationView.SetupForNation(model);
			model.GetProperty<IGameAction>(nameof(INation.Activity))
				.Subscribe(OnActionChanged)
				.AddTo(Subscriptions);
		}

		private void CheckStatusColoringState(EffectsBlackboard blackboard)
		{
			if (!blackboard.Get<bool>("StatusColoring"))
			{
				return;
			}
			// Once the flag is on, the handler detaches itself, since the action stays visible
			// from then on.
			blackboard.ValueModified -= CheckStatusColoringState;
			_nationView.SetActionVisible(true);
		}

		private void SetupSilos(INation model, ISuperpower playerSuperpower)
		{
			var silo = model.Silos;
			// Any change in cruise, IRBM or ICBM counts refreshes the silo display.
			silo.GetRockets(WeaponType.Cruise).Changed
				.Merge(silo.GetRockets(WeaponType.IRBM).Changed)
				.Merge(silo.GetRockets(WeaponType.ICBM).Changed)
				.Subscribe(_ => _nationView.OnSiloModified(silo))
				.AddTo(Subscriptions);

			// The player's rocket levels also refresh the silo display, even when no count
			// changed.
			playerSuperpower.GetProperty<int>("CruiseLevel")
				.Merge(playerSuperpower.GetProperty<int>("IRBMLevel"))
				.Merge(playerSuperpower.GetProperty<int>("ICBMLevel"))
				.Subscribe(_ => _nationView.OnSiloModified(_silos))
				.AddTo(Subscriptions);

			// Capacity changes are pushed to the view by reading the model's current value.
			model.GetProperty<int>(nameof(INation.SiloCapacity))
				.Subscribe(_ => _nationView.OnSiloCapacityChanged(model.SiloCapacity))
				.AddTo(Subscriptions);
		}

		private void SetupTileView(INation model, ISuperpowerData superpowerData)
		{
			_tileView = _countriesViewRepository.AssertNotNull().GetViewForCountry(model.Country.GraphId);
			// The capital flag is computed once at bind and is not updated afterwards.
			_tileView.SetIdentity(superpowerData.Color, superpowerData.NightColor, model.IsCapital());
			_gameSession.GetProperty<bool>(nameof(IGameSession.IsScanning))
				.Subscribe((bool isScanning) =>
				{
					// The tile border is shown exactly while the session is scanning.
					_tileView.ToggleBorder(isScanning);
				})
				.AddTo(Subscriptions);
		}

		protected override void DisposeImpl()
		{
			// The null checks cover disposal without a completed bind.
			if (_nationView != null) _pool.Despawn(_nationView);
			if (_tileView != null) _tileView.ToggleBorder(false);
			_actionHandlers?.Dispose();
		}

		private void OnActionDisposing(IModel action)
		{
			_actionHandlers.Dispose();
		}
	}
}
