using Evdarel.GameActions;
using UniRx;

namespace Evdarel.Nations
{
	public partial class NationReactivePresenter
	{
		/// <summary>
		/// Shows the nation's current action on its marker: symbol, state and progress. A composite
		/// action changes type as it moves to its next inner action, so the symbol follows it.
		/// </summary>
		private void OnActionChanged(IGameAction action)
		{
			_actionHandlers?.Dispose();
			_actionHandlers = new CompositeDisposable();
			var shownType = action?.Type ?? GameActionType.None;
			_nationView.SetActionType(shownType);
			if (action == null)
			{
				return;
			}

			action.Disposing += OnActionDisposing;
			Disposable.Create(() => action.Disposing -= OnActionDisposing).AddTo(_actionHandlers);
			action.GetProperty<GameActionState>(GameActionModel.StatePropertyName)
				.Subscribe(_nationView.ReactToStateChange)
				.AddTo(_actionHandlers);
			action.GetProperty<float>(nameof(IGameAction.Progress))
				.Subscribe(progress =>
				{
					if (action.Type != shownType)
					{
						shownType = action.Type;
						_nationView.SetActionType(shownType);
					}

					_nationView.OnProgress(progress);
				})
				.AddTo(_actionHandlers);
		}
	}
}
