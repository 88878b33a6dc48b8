/*
 * Shows on each globe tile how many first-strike attacks the given superpower could make on it,
 * and keeps the FS_DOTS shader keyword on while active. Enable zeroes all counts and then recounts
 * whenever the superpower's rocket count changes. Disable stops listening, turns the keyword off
 * and zeroes the counts again. Each recount queries the offensive rockets controller once per tile
 * and reuses one AttackCollection.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Globe;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Evdarel.VisualEffects.GlobeEffects
{
    [UsedImplicitly]
    public sealed class FirstStrikeViewService
    {
        private readonly IOffensiveRocketsController _offensiveRocketsController;
        private readonly IGlobeInfo _globeInfo;
        /// <summary>
        /// Shared by every tile query; its Attacks count is read right after each call, before the
        /// next tile's query reuses it.
        /// </summary>
        private readonly AttackCollection _attackCollection;

        private IDisposable _subscription;

        public FirstStrikeViewService(IGlobeInfo globeInfo, IOffensiveRocketsController offensiveRocketsController)
        {
            _globeInfo = globeInfo.AssertNotNull();
            _offensiveRocketsController = offensiveRocketsController.AssertNotNull();
            _attackCollection = new AttackCollection();
        }

        public void Enable(ISuperpower power)
        {
            for (int i = 0; i < _globeInfo.Tiles.Count; i++)
            {
                _globeInfo.Tiles[i].TileView.SetFirstStrikeCount(0);
            }

            // The emitted value is ignored, and each change triggers a full recount of all tiles.
            _subscription = SuperpowerSiloWatcher.ObserveRocketCountChange(power).Subscribe(_ =>
            {
                UpdateRocketCountForTiles(power);
            });
            Shader.EnableKeyword("FS_DOTS");
        }

        private void UpdateRocketCountForTiles(ISuperpower power)
        {
            for (int i = 0; i < _globeInfo.Tiles.Count; i++)
            {
                var tile = _globeInfo.Tiles[i];
                // A tile whose index equals the GraphId of one of the power's own nations shows
                // zero and is not queried.
                if (IsYourOwnNation(power, i))
                {
                    _globeInfo.Tiles[i].TileView.SetFirstStrikeCount(0);
                    continue;
                }

                _offensiveRocketsController.GetFirstStrikeOnTargetNonAlloc(
                    power, tile.Transform.position, _attackCollection);
                tile.TileView.SetFirstStrikeCount(_attackCollection.Attacks.Count);
            }
        }

        private static bool IsYourOwnNation(ISuperpower power, int i)
        {
            // A linear scan over the power's nations, so a full recount costs tiles times nations
            // comparisons.
            for (int j = 0; j < power.Nations.Count; j++)
            {
                if (power.Nations[j].GraphId == i)
                {
                    return true;
                }
            }

            return false;
        }

        public void Disable()
        {
            // Null-conditional, so calling Disable before any Enable only resets the keyword and
            // the counts.
            _subscription?.Dispose();
            Shader.DisableKeyword("FS_DOTS");

            for (int i = 0; i < _globeInfo.Tiles.Count; i++)
            {
                _globeInfo.Tiles[i].TileView.SetFirstStrikeCount(0);
            }
        }
    }
}
