using Evdarel.GameActions;

namespace Evdarel.Rockets.Offenders
{
    public partial class OffenderReactivePresenter
    {
        /// <summary>
        /// The offender lives as long as its action: disposing the action disposes this presenter
        /// and its view. The view itself is driven by the effects setup.
        /// </summary>
        private void OnActionChanged(IGameAction action, IOffender model)
        {
            if (_lastAction != null)
            {
                _lastAction.Disposing -= OnActionDisposing;
            }

            _lastAction = action;
            if (_lastAction != null)
            {
                _lastAction.Disposing += OnActionDisposing;
            }
        }
    }
}
