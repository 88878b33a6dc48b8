/*
 * Presents a nation fire model. On binding it takes a fire view from the pool and places it on the
 * nation's country. Each time a non-null burning action arrives, it moves the view's fire spawner
 * to an offset point and starts superweapon effects for that action. Disposing hands the view
 * back, and the view delays its own return to the pool.
 */
using System;
using Ralvevik.MVRP.Presenter;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.Effects;
using JetBrains.Annotations;
using UniRx;
using Zenject;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Superweapons.NationFire
{
    [UsedImplicitly]
    public class NationFireReactivePresenter : ReactivePresenter<NationFireModel>
    {
        private const float NATION_FIRE_SPREAD = 3;

        private readonly NationFireView.Factory _nationFirePool;

        private NationFireView _view;

        public NationFireReactivePresenter(NationFireModel model) : base(model) { }

        [Inject]
        public NationFireReactivePresenter(NationFireModel model, NationFireView.Factory nationFirePool) : this(model)
        {
            // The injected pool is required, and binding calls Create on it.
            _nationFirePool = nationFirePool.AssertNotNull();
        }

        protected override void BindDataSourceImpl(NationFireModel model)
        {
            _view = _nationFirePool.Create();
            _view.Setup(model.Nation.Country);

            model.GetProperty<IGameAction>(nameof(model.BurningAction))
                 .Where(action => action != null)
                 .Subscribe(action => Set(action))
                 .AddTo(Subscriptions);

            void Set(IGameAction action)
            {
                var tr = _view.FireSpawner;
                // Offset from the view's position by RocketsUtility.AddSpread with
                // NATION_FIRE_SPREAD (3), recomputed for every phase.
                tr.position = RocketsUtility.AddSpread(_view.transform.position, NATION_FIRE_SPREAD);
                // Effect subscriptions are added to Subscriptions, so they end together with the
                // model subscription above.
                EffectsHelper.SetupSuperweaponEffects(tr, action, Subscriptions);
            }
        }

        protected override void DisposeImpl() { _view.Dispose(); }
    }
}
