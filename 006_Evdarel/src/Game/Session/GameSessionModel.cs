/*
 * Models the running match. The player list and local player index are saved. The selected
 * nations, possible defend targets, scanning flag and chosen superweapon are not part of the saved
 * data. Saving is set up in the Inject constructor, which chains to the id constructor and then
 * appends the two saved entries. The match description is read through the session singleton
 * storage, and GetAvailableActions merges the selected nations' commands into a set of radial
 * options.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Evdarel.GlobeInput;
using Evdarel.Nations;
using Evdarel.Players;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using Evdarel.Serialization;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Game.Session
{
    /// <summary>
    /// The running match: its players (saved), and the local player's transient choices.
    /// </summary>
    [UsedImplicitly]
    public class GameSessionModel : SerializableModel<GameSessionModel>, IGameSession
    {
        private CollectionProperty<INation> _selectedNations = new CollectionProperty<INation>();
        private CollectionProperty<IOffender> _possibleDefendTargets = new CollectionProperty<IOffender>();
        private CollectionProperty<IPlayer> _players = new CollectionProperty<IPlayer>();
        private readonly SingleProperty<int> _localPlayerIndex = new SingleProperty<int>();
        private readonly SingleProperty<bool> _isScanning = new SingleProperty<bool>();
        private readonly SingleProperty<WeaponType> _selectedSuperweapon = new SingleProperty<WeaponType>();
        private readonly ISingletonStorage<Evdarel.Session.ISession> _sessionStorage;

        public GameSessionModel(int id) : base(id)
        {
            RegisterDataStreams(this);
        }

        /// <summary>
        /// Zenject uses this constructor. With the id-only one, the session storage stays null, so
        /// Description is null, and the strategy list stays empty, so nothing is saved.
        /// </summary>
        [Inject]
        public GameSessionModel(int id, ISingletonStorage<Evdarel.Session.ISession> sessionStorage,
                                PlayerPropertySerializationFactory playerPropSerializationFactory) : this(id)
        {
            _sessionStorage = sessionStorage;
            // Players is passed as the list current at construction; the project's player
            // serialization factory builds the entry that saves it.
            SerializationStrategy.Add(playerPropSerializationFactory.Create(nameof(Players), Players));
            // Saved as the 4 bytes BitConverter gives for an int and read back with ReadInt.
            SerializationStrategy.Add(new PropertySerialization(nameof(LocalPlayerIndex),
                () => BitConverter.GetBytes(LocalPlayerIndex), c => LocalPlayerIndex = c.ReadInt()));
        }

        public IList<INation> SelectedNations
        {
            get => _selectedNations.Collection;
            set => _selectedNations = new CollectionProperty<INation>(_selectedNations.Collection, value);
        }

        public IList<IOffender> PossibleDefendTargets
        {
            get => _possibleDefendTargets.Collection;
            set => _possibleDefendTargets = new CollectionProperty<IOffender>(_possibleDefendTargets.Collection, value);
        }

        public IList<IPlayer> Players
        {
            get => _players.Collection;
            set => _players = new CollectionProperty<IPlayer>(_players.Collection, value);
        }

        public int LocalPlayerIndex
        {
            get => _localPlayerIndex.Value;
            set => _localPlayerIndex.Value = value;
        }

        public bool IsScanning
        {
            get => _isScanning.Value;
            set => _isScanning.Value = value;
        }

        public WeaponType SelectedSuperweapon
        {
            get => _selectedSuperweapon.Value;
            set => _selectedSuperweapon.Value = value;
        }

        /// <summary>
        /// The description the match was started with (kept by the session, not saved here).
        /// </summary>
        public IGameSessionDescription Description => _sessionStorage?.Value?.GameSessionDescription;

        /// <summary>
        /// The initializer runs before any constructor body, so the list already exists when the
        /// Inject constructor appends to it.
        /// </summary>
        protected sealed override List<PropertySerialization> SerializationStrategy { get; } = new List<PropertySerialization>();

        /// <summary>
        /// The radial options that at least one selected nation can carry out now.
        /// </summary>
        public void GetAvailableActions(HashSet<string> actions)
        {
            // Adds to the caller's set without clearing it. The set drops duplicates, so the
            // result is the union over the selected nations, and an empty selection leaves the set
            // unchanged. For example, nation A can attack and nation B has no activity, which adds
            // Attack and Research.
            foreach (var nation in SelectedNations)
            {
                // Comparing with true treats a missing command like an unavailable one, so the
                // loop does not throw on it.
                if (nation.AttackCommand?.IsAvailable == true) actions.Add(RadialUIOption.Attack);
                if (nation.ExpandCommand?.IsAvailable == true) actions.Add(RadialUIOption.Expand);
                if (nation.BuildCommand?.CanExecute(WeaponType.Cruise) == true) actions.Add(RadialUIOption.BuildCruise);
                if (nation.BuildCommand?.CanExecute(WeaponType.IRBM) == true) actions.Add(RadialUIOption.BuildIRBM);
                if (nation.BuildCommand?.CanExecute(WeaponType.ICBM) == true) actions.Add(RadialUIOption.BuildICBM);
                if (nation.DeconstructCommand?.CanExecute() == true) actions.Add(RadialUIOption.Deconstruct);
                if (nation.QuickDefendCommand?.CanExecute() == true) actions.Add(RadialUIOption.Defend);
                if (nation.Activity == null) actions.Add(RadialUIOption.Research);
            }
        }
    }
}
