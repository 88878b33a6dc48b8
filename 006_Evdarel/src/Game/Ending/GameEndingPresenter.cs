/*
 * Fills the game-ending window with end-of-match statistics when its enter transition finishes,
 * and stops the impact replay when its exit transition finishes. The values come from the country
 * and city storages, the static city data, the offenders' hit history, play time, achievement
 * progress and the current session's description. The same hit history is then passed to
 * GameEndingImpactsPresenter to animate on the globe. Both handlers are attached in the
 * constructor and removed in Dispose.
 */
using System;
using System.Linq;
using Evdarel.Achievements;
using Evdarel.Cities;
using Evdarel.Countries;
using Evdarel.Game.PlayTime;
using Evdarel.Game.Session;
using Evdarel.Localization;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using Evdarel.UiSystem.BaseTypes;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;
using Zenject;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;
using Object = UnityEngine.Object;

namespace Evdarel.Game.Ending
{
    public sealed class GameEndingPresenter : IDisposable
    {
        /// <summary>
        /// Megatons counted for each recorded hit; the total shown is this value times the hit
        /// count.
        /// </summary>
        private const int SINGLE_BOMB_MEGATONS = 15;
        private readonly IEntitiesStorage<ICity> _cityStorage;
        private readonly IEntitiesStorage<ICountry> _countryStorage;
        private readonly GameEndingWindow _gameEndingWindow;
        private readonly CitiesData _citiesData;
        private readonly IAchievementsListProvider _achievementsProvider;
        private readonly OffendersHitHistoryStorage _offendersHitHistory;
        private readonly PlayTimeStorage _playTimeStorage;
        private readonly GameEndingImpactsPresenter _impactPresenter;
        private readonly ISingletonStorage<IGameSession> _gameSessionStorage;
        private readonly ISuperpowersReader _superpowersReader;

        [Inject]
        public GameEndingPresenter(IEntitiesStorage<ICity> cityStorage,
            IEntitiesStorage<ICountry> countryStorage,
            GameEndingWindow endingWindow,
            CitiesData citiesData,
            IAchievementsListProvider achievementsProvider,
            OffendersHitHistoryStorage offendersHitHistory,
            PlayTimeStorage playTimeStorage,
            GameEndingImpactsPresenter impactPresenter,
            ISingletonStorage<IGameSession> gameSessionStorage,
            ISuperpowersReader superpowersReader)
        {
            _gameEndingWindow = endingWindow;
            _playTimeStorage = AssertNotNull(playTimeStorage);
            _cityStorage = AssertNotNull(cityStorage);
            _countryStorage = AssertNotNull(countryStorage);
            _citiesData = AssertNotNull(citiesData);
            _achievementsProvider = AssertNotNull(achievementsProvider);
            _offendersHitHistory = AssertNotNull(offendersHitHistory);
            _impactPresenter = AssertNotNull(impactPresenter);
            _gameSessionStorage = AssertNotNull(gameSessionStorage);
            _superpowersReader = AssertNotNull(superpowersReader);

            // Because the values are computed in this handler, they are read fresh each time the
            // window finishes entering, not at construction.
            _gameEndingWindow.NotifyEnterTransitionFinished += SetupGameEndWindow;
            _gameEndingWindow.NotifyExitTransitionFinished += OnWindowExit;
        }

        public void Dispose()
        {
            _gameEndingWindow.NotifyEnterTransitionFinished -= SetupGameEndWindow;
            _gameEndingWindow.NotifyExitTransitionFinished -= OnWindowExit;
        }

        private void SetupGameEndWindow(IUiController controller)
        {
            // Example: 3 destroyed out of 12 countries gives a count of 3 and a fill of 0.25.
            int numDestroyedCountries = _countryStorage.Entities.Count(a => a.WasDestroyed);
            _gameEndingWindow.SetNationsDestroyed(numDestroyedCountries,
                (float) numDestroyedCountries / _countryStorage.Entities.Count);

            // Despite its name this holds every city; the loop adds every city's population to the
            // maximum and only destroyed cities' population to the dead count.
            var destroyedCities = _cityStorage.Entities;
            int deadPopulation = 0;
            int maxPopulation = 0;
            for (int i = 0; i < destroyedCities.Count; i++)
            {
                // Population is taken from CitiesData at the same index as the city entity, so the
                // two lists must be in the same order, and CitiesData needs at least as many
                // entries as the city storage.
                var cityData = _citiesData.Cities[i];
                if (destroyedCities[i].IsDestroyed)
                {
                    deadPopulation += cityData.Population;
                }

                maxPopulation += cityData.Population;
            }

            // Example: destroyed cities totalling 2,000,000 out of 8,000,000 give a fill of 0.25;
            // the window shows the count in millions.
            _gameEndingWindow.SetCasualties(deadPopulation, (float) deadPopulation / maxPopulation);

            // The bar's maximum is two hits per country: with 10 countries and 7 hits the window
            // shows 105 megatons and a fill of 0.35.
            var maxHits = _countryStorage.Entities.Count * 2;
            var bombHits = _offendersHitHistory.Value.HitHistory.Count;
            _gameEndingWindow.SetMegatons(SINGLE_BOMB_MEGATONS * bombHits, bombHits / (float) maxHits);

            _gameEndingWindow.SetTimePlayed(_playTimeStorage.Value.PlayTime);
            _gameEndingWindow.SetUnlockPercentage(_achievementsProvider.AchievementsProgress);

            var gameSessionDescription = _gameSessionStorage.Value.Description;
            // The superpower is looked up by the id stored in the session; the enemy count shown
            // is the number of bot setups.
            var superPower = _superpowersReader.GetById(gameSessionDescription.SelectedSuperpower);
            _gameEndingWindow.SetSessionConfigData(superPower.Name, superPower.Icon,
                gameSessionDescription.BotsSetup.Length);

            // The replay starts after all statistics are set.
            _impactPresenter.PresentImpacts(_offendersHitHistory.Value.HitHistory);
        }

        /// <summary>
        /// Leaving the window cancels the spawning routine, so no new spheres appear after the
        /// screen is gone.
        /// </summary>
        private void OnWindowExit(IUiController a)
        {
            _impactPresenter.StopPresentingImpacts();
        }
    }
}
