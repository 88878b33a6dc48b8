/*
 * A presenter updates the doomsday clock each time the pause window finishes its enter transition.
 * It counts the stored countries that are destroyed or were destroyed, divides by the total, and
 * pushes the fraction through the proxy to the clock view. Dispose removes the subscription made
 * in the constructor.
 */
using System;
using System.Runtime.CompilerServices;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Countries;
using Evdarel.UiImplementation.Windows;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.UiImplementation.Widgets
{
    [UsedImplicitly]
    public sealed class DoomsdayClockPresenter : IDisposable
    {
        private readonly IEntitiesStorage<ICountry> _countryStorage;
        private readonly DoomsdayClockProxy         _clockProxy;
        private readonly GamePauseWindow            _pauseWindow;


        [Inject]
        public DoomsdayClockPresenter(DoomsdayClockProxy clockProxy, IEntitiesStorage<ICountry> countryStorage, GamePauseWindow pauseWindow)
        {
            _countryStorage = countryStorage.AssertNotNull(nameof(DoomsdayClockPresenter));
            _clockProxy = clockProxy.AssertNotNull(nameof(DoomsdayClockPresenter));
            _pauseWindow = pauseWindow;
            // The clock refreshes only on this event, not when a country is destroyed.
            _pauseWindow.NotifyEnterTransitionFinished += UpdateClock;
        }

        private void UpdateClock(Evdarel.UiSystem.BaseTypes.IUiController controller)
        {
            _clockProxy.CallUpdateClock(GetDestroyedCountriesPercentage());
        }

        private float GetDestroyedCountriesPercentage()
        {
            var cauntedDestroyed = 0;
            var countries = _countryStorage.Entities;
            for (var i = 0; i < countries.Count; i++)
            {
                // A country with either flag set counts once.
                if (countries[i].IsDestroyed || countries[i].WasDestroyed)
                    cauntedDestroyed++;
            }

            // Converting to float avoids integer division. Example: 3 destroyed of 12 gives 0.25.
            float count = countries.Count;
            return cauntedDestroyed / count;
        }
        
        public void Dispose()
        {
            _pauseWindow.NotifyEnterTransitionFinished -= UpdateClock;
        }
    }
}
