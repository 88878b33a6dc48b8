/*
 * Drives the pending-expansion step. Every free country adjacent to a selected nation is
 * highlighted, and a tap on such a neighbour runs that nation's ExpandCommand. Enter subscribes to
 * expansion add and remove events, which keep highlights in step with pending expansions. It also
 * subscribes to the SelectedNations count, which either recomputes targets or ends the state. Exit
 * undoes these subscriptions. _highlightedCountries records exactly which countries this state
 * marked, so only those are unmarked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Countries;
using Evdarel.Expanding;
using Evdarel.Game.Session;
using Evdarel.Globe;
using Evdarel.GlobeInput;
using Evdarel.Nations;
using Evdarel.Tutorial;
using JetBrains.Annotations;
using UniRx;

namespace Evdarel.Game.State
{
	[UsedImplicitly]
	public sealed class GameSessionExpandState : IGameSessionState, IDisposable
	{
		public GameSessionStateType Type => GameSessionStateType.ExpandPending;

		private readonly IEntitiesStorage<IExpansion> _expansionsStorage;
		private readonly INationsController _nationsController;
		private readonly ICountryController _countryController;
		private readonly ISingletonStorage<IGameSession> _sessionStorage;
		private readonly IGlobeInfo _globe;
		private readonly IInput<PositionConstraintData, InputSignal> _input;
		private readonly IInput<UIOptionConstraint, string> _uiInput;
		private readonly ITutorialTrigger _tutorialTrigger;
		private readonly IRadialMenu _radialMenu;

		/// <summary>
		/// Graph ids adjacent to the selected nations. A neighbour shared by two selected nations
		/// appears twice, which is harmless because HighlightCountry ignores repeats.
		/// </summary>
		private List<int> _possibleTargets;
		/// <summary>
		/// Countries whose IsSelected flag this state set; DeselectNeighbourCountries clears
		/// exactly these.
		/// </summary>
		private readonly List<ICountry> _highlightedCountries;
		private IDisposable _selectedNationsSubscription;

		public event Action<GameSessionStateType> TransitionRequested;

		public GameSessionExpandState(IInput<PositionConstraintData, InputSignal> input,
			IInput<UIOptionConstraint, string> uiInput, ISingletonStorage<IGameSession> sessionStorage, IGlobeInfo globe,
			INationsController nationsController, ICountryController countryController, IEntitiesStorage<IExpansion> expansionsStorage, ITutorialTrigger tutorialTrigger, IRadialMenu radialMenu)
		{
			_input = input.AssertNotNull();
			_uiInput = uiInput.AssertNotNull();
			_sessionStorage = sessionStorage.AssertNotNull();
			_globe = globe.AssertNotNull();
			_nationsController = nationsController.AssertNotNull();
			_countryController = countryController.AssertNotNull();
			_expansionsStorage = expansionsStorage.AssertNotNull();
			_tutorialTrigger = tutorialTrigger.AssertNotNull();
			_radialMenu = radialMenu.AssertNotNull();

			_highlightedCountries = new List<ICountry>();
		}

		public void Enter()
		{
			// Taps that fail the AnyPhysicalObject constraint go to OnFailed and lead back to
			// UIOpen.
			_input.ExpectInput(ExpectedPositionConstraint.AnyPhysicalObject, OnPassed, OnFailed);
			_uiInput.ExpectInput(UIOptionConstraint.Nothing);

			// A new list on each Enter keeps targets from an earlier activation out of this one.
			_possibleTargets = new List<int>();
			EstablishPossibleTargets();

			_expansionsStorage.Added += OnExpansionAdded;
			_expansionsStorage.Removed += OnExpansionRemoved;

			// The collection is fetched by name through IModel. If it is not found, the whole
			// chain short-circuits and the subscription stays null, which Exit and Dispose both
			// allow for.
			_selectedNationsSubscription = ((IModel) _sessionStorage.Value)
				.GetCollection<INation>("SelectedNations")
				?.ObserveCountChanged()
				.Subscribe(OnSelectedNationsCountChanged);

			_tutorialTrigger.TriggerTutorialSequence(TutorialStepId.Expand1);
		}

		private void EstablishPossibleTargets()
		{
			// Appends the graph neighbours of every selected nation's country to _possibleTargets,
			// then highlights those that are free.
			for (int i = 0; i < _sessionStorage.Value.SelectedNations.Count; i++)
			{
				var selectedNation = _sessionStorage.Value.SelectedNations[i];
				_possibleTargets.AddRange(_globe.Graph.Adjacent(selectedNation.Country.GraphId));
			}

			SelectNeighbourCountries();
		}

		public void Exit()
		{
			_uiInput.DropExpectation();
			_input.DropExpectation();
			DeselectNeighbourCountries();

			// Unsubscribing here keeps expansion events from touching highlights after the state
			// has been left.
			_expansionsStorage.Added -= OnExpansionAdded;
			_expansionsStorage.Removed -= OnExpansionRemoved;
			_selectedNationsSubscription?.Dispose();

			_radialMenu.HideRings();
		}

		/// <summary>
		/// A new expansion aimed at one of the neighbours makes that country no longer free, so its
		/// highlight is removed.
		/// </summary>
		private void OnExpansionAdded(IExpansion expansion)
		{
			if (_possibleTargets.Contains(expansion.TargetCountryId))
				HighlightCountry(false, _countryController.GetCountry(expansion.TargetCountryId));
		}

		/// <summary>
		/// The highlight comes back only if the target still belongs to no nation once the
		/// expansion is gone.
		/// </summary>
		private void OnExpansionRemoved(IExpansion expansion)
		{
			if (_possibleTargets.Contains(expansion.TargetCountryId)
			    && _nationsController.GetNationByCountryId(expansion.TargetCountryId) == null)
			{
				HighlightCountry(true, _countryController.GetCountry(expansion.TargetCountryId));
			}
		}

		private void OnSelectedNationsCountChanged(int count)
		{
			// With nothing selected there is nothing to expand from, so the state returns to Idle;
			// any other count rebuilds the targets.
			if (count == 0)
				TransitionRequested?.Invoke(GameSessionStateType.Idle);
			else
				EstablishPossibleTargets();
		}

		/// <summary>
		/// Tapping the country of a selected nation fails. Otherwise the first selected nation, in
		/// list order, that borders the tapped country gets the expansion attempt. Example: A at
		/// graph 3 borders {4,5} and B at graph 7 borders {5,8}; tapping 5 lets only A try, and
		/// tapping 9 fails.
		/// </summary>
		private void OnPassed(InputSignal signal)
		{
			var countryId = _globe.IndexOf(signal.Object);

			// A local function that captures countryId. A missing command or a refusal leads to
			// UIOpen through OnFailed; success executes the command and requests Idle.
			bool TryDoExpansion(INation selectedNation)
			{
				var expandCommand = selectedNation.ExpandCommand;
				if (expandCommand == null || !expandCommand.CanExecute(countryId))
				{
					OnFailed();
					return false;
				}

				expandCommand.Execute(countryId);
				TransitionRequested?.Invoke(GameSessionStateType.Idle);
				return true;
			}

			for (int i = 0; i < _sessionStorage.Value.SelectedNations.Count; i++)
			{
				var selectedNation = _sessionStorage.Value.SelectedNations[i];
				if (selectedNation.GraphId == countryId)
				{
					OnFailed();
					return;
				}

				var neighbours = _globe.Graph.Adjacent(selectedNation.Country.GraphId);
				for (int index = 0; index < neighbours.Count; index++)
				{
					var neighbour = neighbours[index];
					if (neighbour == countryId)
					{
						TryDoExpansion(selectedNation);
						return;
					}
				}
			}

			OnFailed();
		}

		private void OnFailed()
		{
			TransitionRequested?.Invoke(GameSessionStateType.UIOpen);
		}

		/// <summary>
		/// A target is highlighted only when no nation holds it, it is not permanently blocked, and
		/// no pending expansion already aims at it.
		/// </summary>
		private void SelectNeighbourCountries()
		{
			for (int i = 0; i < _possibleTargets.Count; i++)
			{
				var country = _countryController.GetCountry(_possibleTargets[i]);
				if (_nationsController.GetNationByCountryId(_possibleTargets[i]) == null
				    && !country.PermanentlyBlocked
				    && !_expansionsStorage.Entities.Any(e => e.TargetCountryId == _possibleTargets[i]))
				{
					HighlightCountry(true, country);
				}
			}
		}

		private void DeselectNeighbourCountries()
		{
			// Each call removes element 0 from the list, so the loop ends, and every marked
			// country has IsSelected set back to false.
			while (_highlightedCountries.Count > 0)
				HighlightCountry(false, _highlightedCountries[0]);
		}

		/// <summary>
		/// Acts only on a real change of state, so the list and each country's IsSelected stay in
		/// step and duplicate requests do nothing.
		/// </summary>
		private void HighlightCountry(bool highlight, ICountry country)
		{
			if (highlight && !_highlightedCountries.Contains(country))
			{
				_highlightedCountries.Add(country);
				country.IsSelected = true;
			}
			else if (!highlight && _highlightedCountries.Contains(country))
			{
				_highlightedCountries.Remove(country);
				country.IsSelected = false;
			}
		}

		/// <summary>
		/// Releases the count subscription if the state is disposed while it is still active.
		/// </summary>
		public void Dispose()
		{
			_selectedNationsSubscription?.Dispose();
		}
	}
}
