/*
 * Connects a city model to its view in CitiesData and pushes every change of IsDestroyed to the
 * view's SetDestroyed.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Presenter;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Evdarel.Cities
{
    /// <summary>
    /// Shows on the city's view whether it is destroyed.
    /// </summary>
    [UsedImplicitly]
    public class CityReactivePresenter : ReactivePresenter<CityModel>
    {
        private readonly CitiesData _citiesData;

        public CityReactivePresenter(CityModel model) : base(model) { }

        /// <summary>
        /// Zenject uses this constructor because it is marked Inject. The one-argument constructor
        /// leaves _citiesData null.
        /// </summary>
        [Inject]
        public CityReactivePresenter(CityModel model, CitiesData citiesData) : this(model)
        {
            _citiesData = citiesData.AssertNotNull();
        }

        protected override void BindDataSourceImpl(CityModel model)
        {
            var view = _citiesData.Cities[model.CityId].View;
            // A city with no view is left unbound.
            if (view == null)
            {
                return;
            }

            // Disposed together with the presenter's Subscriptions.
            model.GetProperty<bool>(nameof(ICity.IsDestroyed)).Subscribe(view.SetDestroyed).AddTo(Subscriptions);
        }
    }
}
