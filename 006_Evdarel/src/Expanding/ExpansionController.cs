/*
 * Runs expansions. Expand creates a timed game action and an expansion model for it. The
 * controller hooks every expansion in the storage, both those present at construction and those
 * added later, so that when an expansion's action completes, its superpower claims the target
 * country. Claim goes ahead only for a living power and a free country, and it adds the new nation
 * to the power's list. ConquerImmediate skips the timer: it clears a rival owner and interrupts
 * expansions into the country before claiming it. Dispose unhooks the storage events and drops the
 * completion subscriptions.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Evdarel.Countries;
using Evdarel.Data;
using Evdarel.Game;
using Evdarel.GameActions;
using Evdarel.Globe;
using Evdarel.Nations;
using Evdarel.Superpowers;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using UniRx;

namespace Evdarel.Expanding
{
    /// <summary>
    /// A nation expands into a free neighbouring country over the Expansion Time (sped up by the
    /// ExpandMultiplier research) and its superpower claims the country when the action completes.
    /// Expanding ends the chance of peace.
    /// </summary>
    [UsedImplicitly]
    public sealed class ExpansionController : IExpansionController, IDisposable
    {
        private readonly IModelFactory<IExpansion, INation, IGameAction, int, int> _expansionFactory;
        private readonly IEntitiesStorage<IExpansion> _expansions;
        private readonly IEntitiesStorage<ISuperpower> _superpowers;
        private readonly GameActionFactory _actionFactory;
        private readonly INationsController _nationsController;
        private readonly ICountryController _countryController;
        private readonly IGlobeInfo _globe;
        private readonly ISingletonStorage<IStateOfWar> _stateOfWar;
        /// <summary>
        /// Base duration of every expansion action, read once when the controller is built.
        /// </summary>
        private readonly float _expansionTime;
        /// <summary>
        /// Holds one completion subscription per hooked expansion; it is removed along with the
        /// expansion, or all at once in Dispose.
        /// </summary>
        private readonly DictionaryDisposable<IExpansion, IDisposable> _completions = new DictionaryDisposable<IExpansion, IDisposable>();

        public ExpansionController(IModelFactory<IExpansion, INation, IGameAction, int, int> expansionFactory,
            IEntitiesStorage<IExpansion> expansions, IEntitiesStorage<ISuperpower> superpowers, GameActionFactory actionFactory,
            INationsController nationsController, ICountryController countryController, IGlobeInfo globe, StaticData staticData,
            ISingletonStorage<IStateOfWar> stateOfWar)
        {
            _expansionFactory = expansionFactory.AssertNotNull();
            _expansions = expansions.AssertNotNull();
            _superpowers = superpowers.AssertNotNull();
            _actionFactory = actionFactory.AssertNotNull();
            _nationsController = nationsController.AssertNotNull();
            _countryController = countryController.AssertNotNull();
            _globe = globe.AssertNotNull();
            _stateOfWar = stateOfWar.AssertNotNull();
            _expansionTime = staticData.AssertNotNull().ExpansionTime;

            // Expansions loaded from a save arrive through Added too, so they also complete.
            for (var i = 0; i < _expansions.Entities.Count; i++)
            {
                // Expansions already in the storage when this runs raise no Added for this
                // controller, so they are hooked here.
                OnExpansionAdded(_expansions.Entities[i]);
            }

            _expansions.Added += OnExpansionAdded;
            _expansions.Removed += OnExpansionRemoved;
        }

        public IGameAction Expand(INation expandingNation, int countryId, int superpowerId)
        {
            var action = _actionFactory.Create(superpowerId, _expansionTime, GameActionType.Expand, false);
            // A missing superpower yields 0. A positive value, such as 1.5, replaces the action's
            // speed multiplier; otherwise the default speed stays.
            var multiplier = GetPower(superpowerId)?.Effects.Get<float>("ExpandMultiplier") ?? 0f;
            if (multiplier > 0f)
            {
                action.SpeedMultiplier = multiplier;
            }

            // The model is not kept here; its completion is hooked when OnExpansionAdded sees it
            // in the storage.
            _expansionFactory.Create(expandingNation, action, countryId, superpowerId);
            // Nothing in this class sets the flag back, so a single expansion ends the chance of
            // peace.
            _stateOfWar.Value.IsPeacePossible = false;
            return action;
        }

        /// <summary>
        /// The country must neighbour the nation, be free (no nation, not destroyed or blocked)
        /// and not be the target of another expansion.
        /// </summary>
        public bool CanExpandTo(INation nation, int countryId)
        {
            if (nation == null || !_globe.AreNeighbours(nation.GraphId, countryId))
            {
                return false;
            }

            var country = _countryController.GetCountry(countryId);
            // Any existing expansion into this country blocks a second one, whichever superpower
            // started it.
            return country != null && country.State == CountryState.Free && !country.PermanentlyBlocked
                   && _expansions.FirstOrDefault(e => e.TargetCountryId == countryId) == null;
        }

        /// <summary>
        /// Takes the country for the superpower at once (Infiltrators): a nation of another power
        /// there is removed, and expansions into it are cancelled. A destroyed country cannot be
        /// taken.
        /// </summary>
        public void ConquerImmediate(int countryId, int superpowerId)
        {
            var owner = _nationsController.GetNationByCountryId(countryId);
            if (owner != null)
            {
                // If the country already belongs to this superpower, nothing changes and
                // expansions into it keep running.
                if (owner.Owner == superpowerId)
                {
                    return;
                }

                // The country is set to Free before the nation is disposed, so that Claim's Free
                // check passes below.
                owner.Country.State = CountryState.Free;
                owner.Dispose();
            }

            // The loop walks backwards so that an expansion leaving the storage when its action is
            // interrupted does not shift the indices still to visit.
            for (var i = _expansions.Entities.Count - 1; i >= 0; i--)
            {
                if (_expansions.Entities[i].TargetCountryId == countryId)
                {
                    _expansions.Entities[i].Action?.Interrupt();
                }
            }

            Claim(countryId, superpowerId);
        }

        public void Dispose()
        {
            _expansions.Added -= OnExpansionAdded;
            _expansions.Removed -= OnExpansionRemoved;
            _completions.Dispose();
        }

        private void OnExpansionAdded(IExpansion expansion)
        {
            if (expansion.Action == null)
            {
                return;
            }

            // An expansion without an action can never complete, so it is not tracked. The ids are
            // read from the expansion at the moment its action completes.
            _completions[expansion] = expansion.Action.SubscribeToStateCompleted(_ => Claim(expansion.TargetCountryId, expansion.SuperpowerId));
        }

        private void OnExpansionRemoved(IExpansion expansion) => _completions.Remove(expansion);

        private void Claim(int countryId, int superpowerId)
        {
            var power = GetPower(superpowerId);
            var country = _countryController.GetCountry(countryId);
            // Example: if the power died, or another nation took the country while the action ran,
            // the completion claims nothing.
            if (power == null || !power.IsAlive || country == null || country.State != CountryState.Free)
            {
                return;
            }

            var nation = _nationsController.ClaimNation(superpowerId, countryId);
            if (nation == null)
            {
                return;
            }

            power.Nations.Add(nation);
            // Keeps the power's nation list in step when the nation goes, for example when
            // ConquerImmediate hands its country to another power.
            nation.Disposing += disposed => power.Nations.Remove((INation) disposed);
            BlindLog.Info($"{power.StaticData.Name} claims country {countryId}");
        }

        private ISuperpower GetPower(int id) => _superpowers.FirstOrDefault(s => s.StaticData.SuperpowerId == id);
    }
}
