/*
 * Chooses the extra presenter attached to an offender's rocket view according to its weapon type.
 * Stealth bombers get a stealth presenter. Trident and Tsar share a hit-points presenter.
 */
using System;
using Evdarel.Rockets.View;
using Evdarel.Superweapons.Views;
using Ralvevik.BlindUtilities.DebugUtilities;
using JetBrains.Annotations;
using UniRx;

namespace Evdarel.Rockets.Offenders
{
    [UsedImplicitly]
    public class OffenderSubReactivePresenterProvider
    {
        private readonly StealthBomberPresenter.Factory _stealthBomberPresenterFactory;
        private readonly HitPointsPresenter.Factory _healthPresenterFactory;

        public OffenderSubReactivePresenterProvider(StealthBomberPresenter.Factory stealthBomberPresenterFactory, HitPointsPresenter.Factory healthPresenterFactory)
        {
            _stealthBomberPresenterFactory = BlindAssertions.AssertNotNull(stealthBomberPresenterFactory);
            _healthPresenterFactory = BlindAssertions.AssertNotNull(healthPresenterFactory);
        }

        public IDisposable CreateSubReactivePresenter(IOffender offender, RocketView view)
        {
            switch (offender.OffenderData.Type)
            {
                case WeaponType.StealthBomber: return _stealthBomberPresenterFactory.Create(offender, view);
                case WeaponType.Trident:
                case WeaponType.Tsar: return _healthPresenterFactory.Create(offender, view);
                // Every other weapon type gets a no-op disposable, so the caller can dispose
                // whatever comes back without checking for null.
                default: return Disposable.Empty;
            }
        }
    }
}
