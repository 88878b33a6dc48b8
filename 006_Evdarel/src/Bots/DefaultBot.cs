/*
 * Implements one computer-controlled superpower that also holds its own memory and perception
 * state. The nested Factory builds bots from a superpower id, a personality and a strategy, given
 * directly or chosen from injected lists by the rolls in a RemotePlayerSetup, and raises
 * BotCreated for each bot. On construction the bot finds its superpower in storage and, in a game
 * without a save, creates a grudge toward every other superpower. PerceiveSelf and
 * PerceiveOpponent sum per-nation value perceptions into strength summaries and fill
 * NationsPerception and CountriesPerception, which persist on the bot between calls.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Storage;
using Evdarel.Bots.Grudges;
using Evdarel.Bots.Perception;
using Evdarel.Bots.Personalities;
using Evdarel.Bots.Strategies;
using Evdarel.Bots.Superweapons;
using Evdarel.Game;
using Evdarel.Game.Session;
using Evdarel.Globe;
using Evdarel.Nations;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using Zenject;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Bots
{
    [UsedImplicitly]
    public sealed class DefaultBot : IBot, IBotMemory, IBotPerception
    {
        public int SuperpowerId { get; }
        public SuperpowerStrengthPerception GlobalSituation { get; set; }
        public SuperpowerStrengthPerception PreviousOwnSituation { get; set; }
        public SuperpowerStrengthPerception OwnSituation { get; set; }
        public SuperpowerStrengthPerception RelationToOthers { get; set; }
        public List<SuperpowerStrengthPerception> EnemiesPerception { get; }
        public IDictionary<int, INationValuePerception> CountriesPerception { get; }
        public IDictionary<int, INationValuePerception> NationsPerception { get; }
        /// <summary>
        /// Highest nation count seen. It starts at the count at construction and is only ever
        /// raised, by PerceiveSelf; this class never lowers it.
        /// </summary>
        public int PeakNations { get; set; }
        /// <summary>
        /// -1 marks that no target is remembered, so WouldAgreeToTreaty accepts every power until
        /// this is set.
        /// </summary>
        public int LastRememberedBestTargetOwner { get; set; }
        public ISuperpower Superpower { get; }
        public IBotStrategy Strategy { get; }
        public IBotPersonality Personality { get; }
        public ISuperweaponActionsProvider SuperweaponActionsProvider { get; }
        
        private readonly ISingletonStorage<IGameSession> _gameSession;
        private readonly GrudgeFactory _grudgeFactory;
        private readonly IEntitiesStorage<ISuperpower> _powersStorage;
        private readonly INationValuePerceptionFactory _nationPerceptionFactory;
        private readonly IGlobeInfo _globeInfo;
        
        public DefaultBot(
            int superpowerId,
            IBotPersonality personality,
            IEntitiesStorage<ISuperpower> powersStorage,
            ISingletonStorage<IGameSession> gameSession,
            INationValuePerceptionFactory nationPerceptionFactory,
            GrudgeFactory grudgeFactory,
            IAttacksEnRouteWatcher attacksWatcher,
            IGlobeInfo globeInfo,
            IBotStrategy strategy,
            SuperweaponActionsProvider.Factory superweaponActionsProviderFactory)
        {
            SuperpowerId = superpowerId;
            // The id must match a superpower in storage; if none matches, Superpower is null and
            // reading its Nations two lines below throws.
            Superpower = powersStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == superpowerId);
            SuperweaponActionsProvider = superweaponActionsProviderFactory.Create(this);
            PeakNations = Superpower.Nations.Count;
            LastRememberedBestTargetOwner = -1;

            _powersStorage = powersStorage.AssertNotNull();;
            _gameSession = gameSession.AssertNotNull();;
            _nationPerceptionFactory = nationPerceptionFactory.AssertNotNull();;
            _grudgeFactory = grudgeFactory.AssertNotNull();;
            Personality = personality.AssertNotNull();
            _globeInfo = globeInfo.AssertNotNull();
            EnemiesPerception = new List<SuperpowerStrengthPerception>();
            NationsPerception = new Dictionary<int, INationValuePerception>();
            CountriesPerception = new Dictionary<int, INationValuePerception>();
            // Runs after the storage, session and grudge factory fields are assigned, because
            // InitializeGrudges reads all three; moving it above them would dereference null
            // fields.
            InitializeGrudges(Superpower);
            Strategy = strategy.AssertNotNull();
        }
        
        [UsedImplicitly]
        public class Factory : PlaceholderFactory<int, IBotPersonality, IBotStrategy, DefaultBot>
        {
            /// <summary>
            /// Raised only from the three-argument Create; the setup-based overload reaches it
            /// through that call.
            /// </summary>
            public event Action<DefaultBot> BotCreated; 
            
            private readonly List<IBotStrategyFactory> _strategyFactories;
            private readonly List<IBotPersonality> _personalities;

            public Factory(List<IBotStrategyFactory> strategyFactories, List<IBotPersonality> personalities)
            {
                _strategyFactories = strategyFactories.AssertNotNull();
                _personalities = personalities.AssertNotNull();
            }

            /// <summary>
            /// Overrides the placeholder creation so that every bot built by this factory,
            /// including through the roll-based overload, is announced to subscribers before it is
            /// returned.
            /// </summary>
            public override DefaultBot Create(int superpowerId, IBotPersonality personality, IBotStrategy strategy)
            {
                DefaultBot bot = base.Create(superpowerId, personality, strategy);
                BotCreated?.Invoke(bot);
                return bot;
            }

            /// <summary>
            /// Rolls are reduced modulo the list sizes: with three personalities, a PersonalityRoll
            /// of 4 selects index 1. A negative roll gives a negative index and throws, and an
            /// empty list throws DivideByZeroException.
            /// </summary>
            public DefaultBot Create(int superpowerId, RemotePlayerSetup botSetup)
            {
                IBotPersonality personality = _personalities[botSetup.PersonalityRoll % _personalities.Count];
                IBotStrategy strategy = _strategyFactories[botSetup.StrategyRoll % _strategyFactories.Count].Create();
                return Create(superpowerId, personality, strategy);
            }
        }

        /// <summary>
        /// Adds one grudge per other superpower and skips the bot's own id: with four powers in
        /// storage, the bot gets three grudges.
        /// </summary>
        private void InitializeGrudges(ISuperpower power)
        {
            if (_gameSession.Value.Description.GameSave != null)
            {
                return; // grudges will be loaded from save
            }
            
            for (int i = 0; i < _powersStorage.Entities.Count; ++i)
            {
                int superpowerId = _powersStorage.Entities[i].StaticData.SuperpowerId;
                if (superpowerId != power.StaticData.SuperpowerId)
                {
                    power.Grudges.Add(_grudgeFactory.Create(Superpower, superpowerId));
                }
            }
        }
        
        /// <summary>
        /// Sums offense, defense and production over every nation of the given power, as valued for
        /// this bot's personality, and counts nations whose Activity is null as collapsed. For
        /// example, nations valued at offense 3 and 5, one of them without Activity, give offense 8
        /// and collapsed 1.
        /// </summary>
        public SuperpowerStrengthPerception PerceiveOpponent(int opponentId)
        {
            // An id with no match leaves opponent null, and the loop then throws.
            ISuperpower opponent = _powersStorage.FirstOrDefault(p => p.StaticData.SuperpowerId == opponentId);
            int collapsed = 0;
            float offense = 0;
            float defense = 0;
            float production = 0;
            for (int i = 0, count = opponent.Nations.Count; i < count; ++i)
            {
                INation nation = opponent.Nations[i];
                INationValuePerception nationValuePerception = _nationPerceptionFactory.Create(SuperpowerId, nation.Country.GraphId, Personality);
                offense += nationValuePerception.Offense;
                defense += nationValuePerception.Defense;
                production += nationValuePerception.Production;
                if (nation.Activity == null)
                {
                    ++collapsed;
                }
                // Dictionary.Add throws on an existing key, so NationsPerception must be cleared
                // before the same nation is perceived again; repeated calls for the same power
                // otherwise throw here.
                NationsPerception.Add(nation.Country.GraphId, nationValuePerception);
            }
            
            return new SuperpowerStrengthPerception(opponentId, production, offense, defense, opponent.Nations.Count, collapsed);
        }

        /// <summary>
        /// Also records a new peak nation count and fills CountriesPerception. The bot's own
        /// nations enter NationsPerception through the PerceiveOpponent call.
        /// </summary>
        public SuperpowerStrengthPerception PerceiveSelf()
        {
            if (Superpower.Nations.Count > PeakNations)
            {
                PeakNations = Superpower.Nations.Count;
            }
            
            SuperpowerStrengthPerception self = PerceiveOpponent(SuperpowerId);
            
            PerceiveNearbyCountries();
            
            return self;
        }

        /// <summary>
        /// Linear search over EnemiesPerception; an id with no entry yields
        /// SuperpowerStrengthPerception.Empty rather than null.
        /// </summary>
        public SuperpowerStrengthPerception GetPerceptionOfPower(int superpowerId)
        {
            for (int i = 0; i < EnemiesPerception.Count; ++i)
            {
                SuperpowerStrengthPerception perception = EnemiesPerception[i];
                if (perception.SuperpowerId == superpowerId)
                {
                    return perception;
                }
            }

            return SuperpowerStrengthPerception.Empty;
        }

        /// <summary>
        /// Declines only the power that owns the last remembered best target.
        /// </summary>
        public bool WouldAgreeToTreaty(ISuperpower other)
        {
            return LastRememberedBestTargetOwner != other.StaticData.SuperpowerId;
        }
        
        /// <summary>
        /// Looks up each own country's neighbours in the globe graph and values each neighbour
        /// once. A neighbour already in CountriesPerception keeps its earlier value and is not
        /// recomputed. Neighbours that belong to this superpower are included as well, since
        /// nothing filters them out.
        /// </summary>
        private void PerceiveNearbyCountries()
        {
            for (int i = 0; i < Superpower.Nations.Count; i++)
            {
                INation ownNation = Superpower.Nations[i];
                foreach (int adjacentCountry in _globeInfo.Graph[ownNation.Country.GraphId])
                {
                    if (!CountriesPerception.ContainsKey(adjacentCountry))
                    {
                        CountriesPerception[adjacentCountry] = _nationPerceptionFactory.Create(
                            SuperpowerId, adjacentCountry, Personality);
                    }
                }
            }
        }
        
        public override string ToString() => Superpower.StaticData.Name;
    }
}
