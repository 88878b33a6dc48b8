/*
 * Keeps one country tile in step with its CountryModel: State sets the tile's look, the IsBusy and
 * IsSelected flags adjust highlighting, and entering or leaving Cobalt starts or stops a sound at
 * the tile's position. The injecting constructor finds the tile by GraphId and caches the player's
 * superpower id from the session. Busy highlighting is skipped while Cobalt and, when the player's
 * superpower has StatusColoring false, for tiles the player doesn't own.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Storage;
using Evdarel.Session;
using Evdarel.Superpowers;
using Evdarel.Nations;
using Evdarel.Utilities;
using JetBrains.Annotations;
using UniRx;
using Zenject;
using UnityEngine;

namespace Evdarel.Countries
{
    [UsedImplicitly]
    public class CountryReactivePresenter : ReactivePresenter<CountryModel>
    {
        private readonly IFactory<Vector3, IDisposable> _cobaltSoundFactory;
        private readonly IEntitiesStorage<ISuperpower> _superpowersStorage;
        private readonly TileView _view;
        private readonly IEntitiesStorage<INation> _nationsStorage;
        private readonly int _playerSuperpowerId;
        private readonly int _graphId;
        private IDisposable _cobaltSfx;

        [Inject]
        public CountryReactivePresenter(CountryModel model, ICountriesViewRepository viewsRepository, IEntitiesStorage<INation> nationsStorage, ISingletonStorage<ISession> sessionStorage, IFactory<Vector3, IDisposable> cobaltSoundFactory,
            IEntitiesStorage<ISuperpower> superpowersStorage) : this(model)
        {
            _view = viewsRepository.AssertNotNull().GetViewForCountry(model.GraphId);
            _nationsStorage = nationsStorage.AssertNotNull();
            _superpowersStorage = superpowersStorage.AssertNotNull();
            _cobaltSoundFactory = cobaltSoundFactory.AssertNotNull();
            _playerSuperpowerId = sessionStorage.AssertNotNull().Value.GameSessionDescription.SelectedSuperpower;
            _graphId = model.GraphId;
        }

        public CountryReactivePresenter(CountryModel model) : base(model)
        {
        }

        protected override void BindDataSourceImpl(CountryModel model)
        {
            model.GetProperty<CountryState>(nameof(CountryModel.State)).Subscribe(_view.SetState).AddTo(Subscriptions);

            // DistinctUntilChanged passes a value only when the Cobalt flag flips, so repeated
            // Cobalt emissions don't reach the spawn and despawn handlers twice.
            IObservable<bool> cobaltState = model.GetProperty<CountryState>(nameof(CountryModel.State)).Select(state => state == CountryState.Cobalt).DistinctUntilChanged();
            cobaltState.IsTrue().Subscribe(SpawnCobaltSfx).AddTo(Subscriptions);
            cobaltState.IsFalse().Subscribe(DespawnCobaltSfx).AddTo(Subscriptions);

            IObservable<bool> busyState = model.GetProperty<bool>(nameof(CountryModel.IsBusy));
            IObservable<bool> selectedState = model.GetProperty<bool>(nameof(CountryModel.IsSelected));
            // CombineLatest emits nothing until all three streams have produced a value, then
            // re-emits on any change; the third flag is the Cobalt flag.
            busyState.CombineLatest(selectedState, cobaltState, (bool busy, bool selected, bool stun) => (busy, selected, stun))
                .Subscribe(state =>
                {
                    SetViewState(state.busy, state.selected, state.stun);
                }).AddTo(Subscriptions);
        }

        private void SpawnCobaltSfx(Unit _)
        {
            _cobaltSfx = _cobaltSoundFactory.Create(_view.transform.position);
        }

        private void DespawnCobaltSfx(Unit _)
        {
            _cobaltSfx?.Dispose();
        }

        private void SetViewState(bool busy, bool selected, bool stun)
        {
            // While Cobalt, busy and selected changes are ignored, leaving the look SetState
            // chose.
            if (stun)
            {
                return;
            }
            SetBusy(busy);

            if(!busy)
                _view.SetSelected(selected);
        }
        private void SetBusy(bool busy)
        {
            if (AreDetailsUnavailable())
            {
                return;
            }
            _view.SetBusy(busy);
        }


        private bool AreDetailsUnavailable()
        {
            ISuperpower playerSuperpower = _superpowersStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == _playerSuperpowerId);
            // The ?. turns a missing superpower into null, which isn't false, so details count as
            // available; only an explicit false restricts them.
            if (playerSuperpower?.Effects.Get<bool>("StatusColoring") == false)
            {
                // A missing nation gives a null owner, which differs from the player id, so the
                // tile counts as unavailable; e.g. Owner 3 with player 5 also returns true.
                return _nationsStorage.FirstOrDefault(n => n.GraphId == _graphId)?.Owner != _playerSuperpowerId;
            }
            return false;
        }
    }
}
