/*
 * Paints rocket hits onto the globe by charring the earth at each hit point and, when a brush is
 * chosen, also stamping the surface texture. Init subscribes to new entries in the hit history and
 * then replays the hits already stored, so both past and later impacts appear. Dispose ends the
 * subscription.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Game;
using Evdarel.Rockets.Offenders;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Evdarel.VisualEffects.GlobeEffects
{
    [UsedImplicitly]
    public sealed class ImpactPainter : IGameInitializable, IDisposable
    {
        private readonly GlobePainter _globePainter;
        private readonly CharredEarthPainter _charredEarthPainter;
        private readonly IBrushProvider _brushProvider;
        private readonly OffendersHitHistoryStorage _hitHistoryStorage;

        private IDisposable _subscription;

        public ImpactPainter(
            GlobePainter globePainter,
            CharredEarthPainter charredEarthPainter,
            IBrushProvider brushProvider,
            OffendersHitHistoryStorage hitHistoryStorage)
        {
            _globePainter = globePainter.AssertNotNull();
            _charredEarthPainter = charredEarthPainter.AssertNotNull();
            _brushProvider = brushProvider.AssertNotNull();
            _hitHistoryStorage = hitHistoryStorage.AssertNotNull();
        }

        public void Init()
        {
            _subscription = _hitHistoryStorage
                .Value.GetCollection<HitHistoryEntry>("HitHistory").ObserveAdd().Subscribe(hit =>
                {
                    // Hits arrive with BrushSelection.Empty, so only the charred layer is drawn
                    // for them.
                    DrawImpact(hit.Value.Point, hit.Value.Radius, BrushSelection.Empty);
                });

            var existingHits = _hitHistoryStorage.Value.HitHistory;
            for (int i = 0; i < existingHits.Count; i++)
            {
                DrawImpact(existingHits[i].Point, existingHits[i].Radius, BrushSelection.Empty);
            }
        }

        public void DrawImpact(Vector3 pos, float size, BrushSelection impactBrush)
        {
            // An Empty selection skips the surface stamp, which also keeps a null brush name away
            // from the provider's dictionary lookup.
            if (!impactBrush.Equals(BrushSelection.Empty))
            {
                _globePainter.Draw(pos, size, _brushProvider.GetBrush(impactBrush));
            }

            // Charring happens for every impact, with or without a brush.
            _charredEarthPainter.Draw(pos, size);
        }

        public void Dispose()
        {
            _subscription?.Dispose();
        }
    }
}
