/*
 * Binds an offender's observable hit points to the health view on the rocket. Each value is
 * divided by OffenderData.HitPoints so the view receives a fraction; for example, 30 against 120
 * becomes 0.25. Disposing the presenter ends the subscription, and the nested Factory lets Zenject
 * create one presenter per offender and view pair.
 */
using UniRx;
using Evdarel.Rockets.Offenders;
using JetBrains.Annotations;
using Zenject;
using System;

namespace Evdarel.Rockets.View
{
    [UsedImplicitly]
    public sealed class HitPointsPresenter : IDisposable
    {
        private readonly IDisposable _subscription;

        public HitPointsPresenter(IOffender offender, RocketView view)
        {
            var healthView = view.GetComponent<OffenderHitPointsView>();
            _subscription = offender.GetProperty<float>(nameof(IOffender.HitPoints))
                .Select(hitPoints => (float)hitPoints / offender.OffenderData.HitPoints)
                .Subscribe(normalizedHitPoints => healthView.SetNormalizedHitPoints(normalizedHitPoints));
        }

        public void Dispose() { _subscription.Dispose(); }
        

        public sealed class Factory : PlaceholderFactory<IOffender, RocketView, HitPointsPresenter>
        {
        }
    }
}
