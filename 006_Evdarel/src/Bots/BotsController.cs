/*
 * Runs the computer-controlled superpowers on a clock driven by the loop manager. Each frame
 * OnUpdate advances two timers: a perception tick rebuilds every bot's view of the world and may
 * make a bot surrender, and an action tick lets each bot carry out at most one action. The action
 * tick tries, in order: deconstruction during demilitarization, a reply to a recent first strike,
 * an opportunistic first strike or attack, a researched superweapon, and finally the strategy's
 * priority list. First-strike events are queued when they arrive, given a target on the next
 * perception tick, and kept only until the next action tick ends. Candidate actions are built in
 * two scratch lists that every collection method clears and refills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Evdarel.Ability.State;
using Evdarel.Bots.Actions;
using Evdarel.Bots.Grudges;
using Evdarel.Bots.Perception;
using Evdarel.Data;
using Evdarel.Game;
using Evdarel.Game.PlayTime;
using Evdarel.Game.Session;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using Evdarel.UiImplementation.Announcements;
using Evdarel.UiImplementation.Announcements.Announcers;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

#pragma warning disable 618


namespace Evdarel.Bots
{
    /// <summary>
    /// Bots enter through AddBot and leave when their superpower's IsAlive turns false. The class
    /// also serves as the bot lookup through GetBotBySuperpowerId and as the update target
    /// registered with the loop manager.
    /// </summary>
    [UsedImplicitly]
    public sealed class BotsController : IDisposable, IBotOverrides, IUpdateable, IBotsStorage
    {
        private readonly IEntitiesStorage<ISuperpower> _superpowersStorage;
        private readonly BotPossibleActionFactory _actionsFactory;
        /// <summary>
        /// Holds the active bots, walked by index on every tick. Entries are removed by the death
        /// subscription from ObserveBotDeath.
        /// </summary>
        private readonly List<IBot> _bots = new List<IBot>();
        private readonly ISingletonStorage<IStateOfWar> _stateOfWarStorage;
        private readonly IEntitiesStorage<IOffender> _offendersStorage;
        private readonly IEntitiesStorage<INation> _nationsStorage;
        private readonly IEntitiesStorage<INation> _nations;
        /// <summary>
        /// The three announcers are injected by id, so each one posts a different announcement
        /// type: surrender, first strike and arsenal reduction.
        /// </summary>
        private readonly IAnnouncer<SuperpowerAnnouncementData> _surrenderAnnouncer;
        private readonly IAnnouncer<SuperpowerAnnouncementData> _firstStrikeAnnouncer;
        private readonly IAnnouncer<SuperpowerAnnouncementData> _arsenalReductionAnnouncer;

        /// <summary>
        /// Scratch buffers reused by the collection methods. Each Collect call clears them first,
        /// so their contents only hold until the next call.
        /// </summary>
        private readonly List<IActionValuePerception> _possibleActions;
        private readonly List<IAggressiveActionValuePerception> _possibleAttacks;
        /// <summary>
        /// Holds one IsAlive subscription per observed bot. Dispose releases all of them.
        /// </summary>
        private readonly DictionaryDisposable<IBot, IDisposable> _botSubscriptions;

        private readonly ILoopManager _loopManager;
        private readonly IFirstStrikeNotifier _firstStrikeNotifier;
        private readonly PlayTimeStorage _playTimeStorage;
        private readonly StaticData _staticData;
        private readonly ISingletonStorage<IGameSession> _sessionStorage;

        /// <summary>
        /// The three give-up factors are reciprocals of the static-data ratios, so the surrender
        /// checks can multiply instead of divide.
        /// </summary>
        private readonly float _giveUpDestroyFactor;
        private readonly float _giveUpSizeReductionFactor;
        private readonly float _giveUpSizeLeadFactor;

        /// <summary>
        /// Seconds between perception ticks, derived from the per-minute rate in static data.
        /// </summary>
        private readonly float _perceptionInterval;

        /// <summary>
        /// Not readonly, because OnSessionEstablished replaces it with the hardcore rate when the
        /// session asks for it.
        /// </summary>
        private float _actionInterval;
        private float _perceptionTimer;
        private float _actionTimer;

        private bool _hardcoreMode;
        public int UpdatePriority => 0;

        /// <summary>
        /// Scratch storage for EstablishFirstStrikeTarget: the attacker's offenders, and a count of
        /// hit countries keyed by owning superpower id.
        /// </summary>
        private readonly List<IOffender> _offenders = new List<IOffender>();
        private readonly Dictionary<int, int> _targets = new Dictionary<int, int>();

        public BotsController(
            IEntitiesStorage<ISuperpower> superpowersStorage,
            ISingletonStorage<IGameSession> sessionStorage,
            ISingletonStorage<IStateOfWar> stateOfWarStorage,
            IEntitiesStorage<IOffender> offendersStorage,
            IEntitiesStorage<INation> nationsStorage,
            BotPossibleActionFactory actionsFactory,
            IEntitiesStorage<INation> nations,
            [Inject(Id = SuperpowerAnnouncementType.Surrender)]
            IAnnouncer<SuperpowerAnnouncementData> surrenderAnnouncer,
            [Inject(Id = SuperpowerAnnouncementType.FirstStrike)]
            IAnnouncer<SuperpowerAnnouncementData> firstStrikeAnnouncer,
            [Inject(Id = SuperpowerAnnouncementType.ArsenalReduction)]
            IAnnouncer<SuperpowerAnnouncementData> arsenalReductionAnnouncer,
            ILoopManager loopManager,
            IFirstStrikeNotifier firstStrikeNotifier,
            PlayTimeStorage playTimeStorage,
            StaticData staticData)
        {
            _superpowersStorage = superpowersStorage
                .AssertNotNull();
            _sessionStorage = sessionStorage.AssertNotNull();
            _stateOfWarStorage = stateOfWarStorage.AssertNotNull();
            _offendersStorage = offendersStorage.AssertNotNull();
            _nationsStorage = nationsStorage.AssertNotNull();
            _actionsFactory = actionsFactory.AssertNotNull();
            _nations = nations.AssertNotNull();
            _loopManager = loopManager.AssertNotNull();
            _firstStrikeNotifier = firstStrikeNotifier.AssertNotNull();
            _playTimeStorage = playTimeStorage.AssertNotNull();
            _staticData = staticData.AssertNotNull();

            // Registers for OnUpdate calls. Dispose undoes this, so the instance must be disposed
            // to stop receiving frames.
            _loopManager.SubscribeTimeDependant(this);
            _botSubscriptions = new DictionaryDisposable<IBot, IDisposable>();

            _surrenderAnnouncer = surrenderAnnouncer.AssertNotNull();
            _firstStrikeAnnouncer = firstStrikeAnnouncer.AssertNotNull();
            _arsenalReductionAnnouncer = arsenalReductionAnnouncer.AssertNotNull();

            // Attackers are only queued here. The target is worked out later, in
            // DoBotPerceptionTick.
            _firstStrikeNotifier.FirstStrikeLaunched += OnFirstStrikeLaunched;

            // Converts a per-minute rate into seconds: for example, BotsPPM of 30 gives 60 / 30 =
            // 2 seconds between perception ticks.
            _perceptionInterval = 60f / staticData.BotsPPM;
            // This is the non-hardcore default. It must be set before EstablishHardcoreMode, which
            // may overwrite it straight away if a session already exists.
            _actionInterval = 60f / staticData.BotsAPM;
            EstablishHardcoreMode(sessionStorage);

            _possibleActions = new List<IActionValuePerception>();
            _possibleAttacks = new List<IAggressiveActionValuePerception>();

            // For example, a ratio of 2 gives a factor of 0.5, so losing more than half of the
            // previous nations counts as hopeless.
            _giveUpDestroyFactor = 1f / staticData.RatioOfDestructionCausingBotToSurrender;
            _giveUpSizeLeadFactor = 1f / staticData.RatioOfLeaderSizeCausingBotToSurrender;
            _giveUpSizeReductionFactor = 1f / staticData.RatioOfSizeReductionCausingBotToSurrender;

            // These two collections are declared near the end of the class. They start empty and
            // are filled by the first-strike event handling.
            _firstStrikesLaunched = new List<FirstStrike>();
            _firstStrikers = new Queue<ISuperpower>();
        }

        /// <summary>
        /// Applies the session's settings now if a session already exists; otherwise it waits for
        /// the storage's Added event. Dispose removes that handler in both cases, and removing a
        /// handler that was never added does nothing in C#.
        /// </summary>
        private void EstablishHardcoreMode(ISingletonStorage<IGameSession> sessionStorage)
        {
            if (sessionStorage.Value != null)
            {
                OnSessionEstablished(sessionStorage.Value);
            }
            else
            {
                sessionStorage.Added += OnSessionEstablished;
            }
        }

        /// <summary>
        /// Only bots that are alive when added get a death subscription. A bot added already dead
        /// stays in _bots, because nothing will remove it.
        /// </summary>
        public void AddBot([NotNull] IBot bot)
        {
            _bots.Add(bot);

            if (bot.Superpower.IsAlive)
            {
                ObserveBotDeath(bot);
            }

            BlindLog.Info(
                $"Bot {bot.Superpower.StaticData.Name} uses {bot.Strategy} and personality {bot.Personality}");
        }

        public IBot GetBotBySuperpowerId(int superpowerId)
        {
            return _bots.PickBotBySuperpowerId(superpowerId);
        }

        /// <summary>
        /// Each timer keeps its remainder after firing, so ticks don't drift. For example, an
        /// interval of 2 and a timer at 1.9 plus a 0.5 frame gives 2.4, which fires and leaves 0.4.
        /// Each timer fires at most once per frame, so a long frame spreads its extra time over the
        /// next frames. While Freeze is set, neither timer moves.
        /// </summary>
        public void OnUpdate(float deltaTime)
        {
            if (Freeze)
            {
                return;
            }

            _perceptionTimer += deltaTime;
            if (_perceptionTimer > _perceptionInterval)
            {
                _perceptionTimer -= _perceptionInterval;
                DoBotPerceptionTick();
            }

            _actionTimer += deltaTime;
            if (_actionTimer > _actionInterval)
            {
                _actionTimer -= _actionInterval;

                // The level is only computed during demilitarization. It is the first player's
                // total rocket count, passed to each bot's deconstruction choice.
                int demilitarizationLevel = _stateOfWarStorage.Value.IsDemilitarization
                    ? CalculateDemilitarizationLevel()
                    : 0;
                DoBotActionTick(demilitarizationLevel);
                // Recorded first strikes are seen by exactly one action tick, then dropped.
                _firstStrikesLaunched.Clear();
            }
        }

        /// <summary>
        /// PerceiveWorldBalance has to run before RelateSelfToOthers and IsSituationHopeless,
        /// because both read the freshly rebuilt OwnSituation and EnemiesPerception. GiveUp sets
        /// IsAlive to false, which is the change ObserveBotDeath watches.
        /// </summary>
        private void DoBotPerceptionTick()
        {
            for (int i = 0; i < _bots.Count; i++)
            {
                IBot bot = _bots[i];
                PerceiveWorldBalance(bot, _superpowersStorage.Entities);
                RelateSelfToOthers(bot);
                if (bot.Superpower.IsAlive && IsSituationHopeless(bot))
                {
                    GiveUp(bot);
                }
            }

            // Queued attackers are resolved after all bots have perceived. This produces
            // FirstStrike entries for the next action tick to react to.
            while (_firstStrikers.Count > 0)
            {
                EstablishFirstStrikeTarget(_firstStrikers.Dequeue());
            }
        }

        /// <summary>
        /// Surrender marks the superpower dead and posts a surrender announcement for it.
        /// </summary>
        private void GiveUp(IBot bot)
        {
            bot.Superpower.IsAlive = false;
            _surrenderAnnouncer.PostAnnouncement(new SuperpowerAnnouncementData(bot.SuperpowerId));
        }

        /// <summary>
        /// The first branch that acts ends that bot's turn through continue, so each bot performs
        /// at most one action per tick.
        /// </summary>
        private void DoBotActionTick(int demilitarizationLevel)
        {
            for (int i = 0; i < _bots.Count; i++)
            {
                IBot bot = _bots[i];

                // During demilitarization, bots only deconstruct, and each performed
                // deconstruction is announced. All other branches are skipped.
                if (_stateOfWarStorage.Value.IsDemilitarization)
                {
                    IActionValuePerception action = bot.Strategy.PickDeconstruction(bot, demilitarizationLevel);
                    if (action != null)
                    {
                        action.Perform();
                        _arsenalReductionAnnouncer.PostAnnouncement(new SuperpowerAnnouncementData(bot.SuperpowerId));
                    }

                    continue;
                }

                // TryRespondingToFirstStrike performs the strike itself when it returns true.
                // Because of the short-circuit order, it is not evaluated for bots with no country
                // perception or bots that are negotiating.
                if (bot.CountriesPerception.Count == 0 ||
                    _actionsFactory.IsNegotiating(bot) ||
                    TryRespondingToFirstStrike(bot))
                {
                    continue;
                }

                // This roll runs only when peace is impossible. A bot with Opportunism 0.3 enters
                // this branch on about 30% of ticks.
                if (!_stateOfWarStorage.Value.IsPeacePossible && bot.Personality.Opportunism > Random.value)
                {
                    if (TryInitiatingFirstStrike(bot))
                    {
                        continue;
                    }
                    
                    CollectPossibleAttacks(bot);
                    if (_possibleAttacks.Count > 0)
                    {
                        IPlayTime time = _playTimeStorage.Value;
                        // The strategy gets the aggressive candidates, the progress toward the
                        // early-game length and the raw play time. A null result falls through to
                        // the later steps.
                        IAggressiveActionValuePerception attack = bot.Strategy.GetOpportunity(
                            bot, _possibleAttacks, time.GetProgressTowardGameTime(_staticData.EarlyGameLength),
                            time.PlayTime);

                        if (attack != null)
                        {
                            attack.Perform();
                            continue;
                        }
                    }
                }

                // A researched superweapon is used before any priority-based action is considered.
                if (TryBuildingSuperweapons(bot))
                {
                    continue;
                }

                IReadOnlyList<GameActionType> priorities = bot.Strategy.GetPriorities(bot);

                IActionValuePerception bestAction = ExtractBestAction(priorities, bot);
                bestAction?.Perform();
            }
        }

        /// <summary>
        /// Walks the strategy's priorities in order and returns from the first category that has
        /// candidates. Whatever the strategy picks there is returned, even null, so later
        /// categories are not tried. Null is also returned when no category has candidates.
        /// </summary>
        private IActionValuePerception ExtractBestAction(IReadOnlyList<GameActionType> priorities,
            IBot bot)
        {
            for (int i = 0; i < priorities.Count; i++)
            {
                GameActionType action = priorities[i];
                switch (action)
                {
                    case GameActionType.Attack:
                    {
                        // Attack, Construct and Expand are skipped while peace is possible.
                        // Defend, Research and Negotiate are not.
                        if (_stateOfWarStorage.Value.IsPeacePossible)
                        {
                            break;
                        }

                        CollectPossibleAttacks(bot);
                        if (_possibleAttacks.Count > 0)
                        {
                            return bot.Strategy.PickBestAttack(bot, _possibleAttacks,
                                _playTimeStorage.Value.PlayTime);
                        }

                        break;
                    }
                    case GameActionType.Construct:
                    {
                        if (_stateOfWarStorage.Value.IsPeacePossible)
                        {
                            break;
                        }

                        CollectOwnTileBasedPossibleActions(GameActionType.Construct, bot);
                        if (_possibleActions.Count > 0)
                        {
                            return bot.Strategy.PickConstruction(bot, _possibleActions);
                        }

                        break;
                    }
                    case GameActionType.Defend:
                    {
                        // Defenses come from the factory as a whole set for the bot, not nation by
                        // nation, so the buffer is cleared and filled directly here.
                        _possibleActions.Clear();
                        _possibleActions.AddRange(_actionsFactory.CreateDefenses(bot));
                        if (_possibleActions.Count > 0)
                        {
                            return bot.Strategy.PickDefense(bot, _possibleActions);
                        }

                        break;
                    }
                    case GameActionType.Expand:
                    {
                        if (_stateOfWarStorage.Value.IsPeacePossible)
                        {
                            break;
                        }

                        CollectOwnTileBasedPossibleActions(GameActionType.Expand, bot);
                        // Expansion candidates combine the tile-based ones with the superweapon
                        // provider's expansion actions, in that order.
                        _possibleActions.AddRange(bot.SuperweaponActionsProvider.GetExpansionActions());
                        if (_possibleActions.Count > 0)
                        {
                            return bot.Strategy.PickExpansion(bot, _possibleActions);
                        }

                        break;
                    }
                    case GameActionType.Research:
                    {
                        CollectOwnTileBasedPossibleActions(GameActionType.Research, bot);
                        if (_possibleActions.Count > 0)
                        {
                            return bot.Strategy.PickResearch(bot, _possibleActions);
                        }

                        break;
                    }
                    case GameActionType.Negotiate:
                    {
                        // Negotiation skips the strategy's pick: the factory's result is returned
                        // as it is, and null moves on to the next priority.
                        IActionValuePerception negotiations = _actionsFactory.CreateNegotiations(bot, _bots);
                        if (negotiations != null)
                        {
                            return negotiations;
                        }

                        break;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Builds candidates only for the bot's own nations whose country graph id appears in its
        /// current nation perception. The buffer is cleared first.
        /// </summary>
        private void CollectOwnTileBasedPossibleActions(GameActionType type, IBot bot)
        {
            _possibleActions.Clear();
            int nationsCount = bot.Superpower.Nations.Count;
            for (int i = 0; i < nationsCount; i++)
            {
                int graphId = bot.Superpower.Nations[i].Country.GraphId;

                if (!bot.NationsPerception.ContainsKey(graphId))
                {
                    continue;
                }

                IEnumerable<IActionValuePerception> actions =
                    _actionsFactory.Create(type, bot, bot.Superpower.Nations[i]);
                _possibleActions.AddRange(actions);
            }
        }

        /// <summary>
        /// Leaves the buffer empty during a ceasefire, and then LastRememberedBestTargetOwner is
        /// not updated. Otherwise it adds the superweapon attacks, then attacks on every perceived
        /// nation that has an owner (id 0 or above) other than the bot itself.
        /// </summary>
        private void CollectPossibleAttacks(IBot bot)
        {
            _possibleAttacks.Clear();

            if (_stateOfWarStorage.Value.IsCeasefire)
            {
                return;
            }

            _possibleAttacks.AddRange(bot.SuperweaponActionsProvider.GetAggressiveActions());

            foreach (KeyValuePair<int, INationValuePerception> nationPerception in bot.NationsPerception)
            {
                int owner = nationPerception.Value.Owner;

                if (owner < 0 || owner == bot.Superpower.StaticData.SuperpowerId)
                {
                    continue;
                }

                // A linear search of all nations for each perceived entry, matching on country
                // graph id.
                INation nation = _nations.FirstOrDefault(n => n.Country.GraphId == nationPerception.Key);
                float mercy = GetMercyTowardPower(bot.GetPerceptionOfPower(owner));
                IEnumerable<IAggressiveActionValuePerception> attacks = _actionsFactory.CreateAttacks(bot, nation,
                    mercy);
                _possibleAttacks.AddRange(attacks);
            }

            // Stores the owner of the strategy's best attack among the candidates just collected,
            // or -1 when it picks nothing.
            bot.LastRememberedBestTargetOwner = bot.Strategy
                .PickBestAttack(bot, _possibleAttacks, _playTimeStorage.Value.PlayTime)?.TargetSuperpowerId ?? -1;
        }

        /// <summary>
        /// Mercy falls as the game moves past its early phase and as the target holds more nations,
        /// and it is floored at 0. For example, progress 0.2, a target with 2 nations and
        /// CommonSenseMinNations 4 give fewNations = 0.25 and mercy = 1 - 0.45 = 0.55.
        /// </summary>
        private float GetMercyTowardPower(SuperpowerStrengthPerception power)
        {
            float earlyGame = _playTimeStorage.Value.GetProgressTowardGameTime(_staticData.EarlyGameLength);

            float fewNations = Mathf.Clamp01((power.NationsCount - 1f) / _staticData.CommonSenseMinNations);

            float result = 1 - (earlyGame + fewNations);
            return Mathf.Max(result, 0);
        }

        /// <summary>
        /// Candidates are nations the bot perceives as owned by the target and that have no
        /// adjacency to the bot. An opportunity must use at least requiredRockets. The highest
        /// Overall wins, and a tie replaces the earlier one. If a candidate is found, it is
        /// performed and announced, and the method returns true.
        /// </summary>
        private bool AttemptFirstStrike(IBot bot, int targetPowerId, int requiredRockets)
        {
            float bestFirstStrike = -1f;
            PossibleFirstStrike firstStrike = null;
            foreach (KeyValuePair<int, INationValuePerception> nationPerception in bot.NationsPerception)
            {
                int owner = nationPerception.Value.Owner;

                if (owner < 0 || owner != targetPowerId || nationPerception.Value.SelfAdjacency > 0)
                {
                    continue;
                }

                INation nation = _nations.FirstOrDefault(n => n.Country.GraphId == nationPerception.Key);
                if (nation == null) continue; // destroyed since the last perception tick
                PossibleFirstStrike firstStrikeOpportunity = _actionsFactory.CreateFirstStrike(bot, nation);
                if (firstStrikeOpportunity.Overall < bestFirstStrike ||
                    firstStrikeOpportunity.RocketsUsed < requiredRockets)
                {
                    continue;
                }

                bestFirstStrike = firstStrikeOpportunity.Overall;
                firstStrike = firstStrikeOpportunity;
            }

            if (firstStrike == null)
            {
                return false;
            }

            firstStrike.Perform();
            _firstStrikeAnnouncer.PostAnnouncement(new SuperpowerAnnouncementData(bot.SuperpowerId));
            return true;
        }

        /// <summary>
        /// Rebuilds the bot's view from scratch. The old OwnSituation is saved first, because
        /// LostManyNationsInShortTime compares against it. The bot's own entry is kept in
        /// EnemiesPerception, and the list is sorted in descending CompareTo order, so index 0 is
        /// the top-ranked entry.
        /// </summary>
        private static void PerceiveWorldBalance(IBot bot, IReadOnlyList<ISuperpower> superpowers)
        {
            bot.EnemiesPerception.Clear();
            bot.NationsPerception.Clear();
            bot.PreviousOwnSituation = bot.OwnSituation;
            bot.OwnSituation = bot.PerceiveSelf();
            bot.EnemiesPerception.Add(bot.OwnSituation);

            for (int i = 0, superpowerCount = superpowers.Count; i < superpowerCount; i++)
            {
                ISuperpower superpower = superpowers[i];

                if (superpower.StaticData.SuperpowerId == bot.OwnSituation.SuperpowerId)
                {
                    continue;
                }

                bot.EnemiesPerception.Add(bot.PerceiveOpponent(superpower.StaticData.SuperpowerId));
            }

            bot.EnemiesPerception.Sort((a, b) => b.CompareTo(a));
        }

        /// <summary>
        /// EnemiesPerception already contains the bot's own entry, and the sum starts from
        /// OwnSituation as well. So for 3 superpowers there are 4 terms, divided by 3 + 1.
        /// RelationToOthers is the bot's difference from that average.
        /// </summary>
        private static void RelateSelfToOthers(IBotMemory bot)
        {
            SuperpowerStrengthPerception sum = bot.OwnSituation;
            for (int i = 0; i < bot.EnemiesPerception.Count; i++)
            {
                sum += bot.EnemiesPerception[i];
            }

            sum /= bot.EnemiesPerception.Count + 1;
            bot.GlobalSituation = sum;
            bot.RelationToOthers = bot.OwnSituation - sum;
        }

        /// <summary>
        /// Each check compares the bot's nation count against a reference scaled by its factor. For
        /// example, a leader ratio of 3 gives a factor of 1/3; a leader with 12 nations gives 4,
        /// which beats a bot with 3 nations. The Count check guards the index 0 read.
        /// </summary>
        private bool IsSituationHopeless(IBotMemory bot)
        {
            bool IsTerriblyBehindLeader()
            {
                return bot.EnemiesPerception[0].NationsCount * _giveUpSizeLeadFactor > bot.OwnSituation.NationsCount;
            }

            bool LostManyNationsInShortTime()
            {
                return bot.PreviousOwnSituation.NationsCount * _giveUpDestroyFactor > bot.OwnSituation.NationsCount;
            }

            // Unlike the other two checks, this one uses >=, so landing exactly on the scaled peak
            // already counts.
            bool IsMerelyAShadowOfItsFormerGlory()
            {
                return bot.PeakNations * _giveUpSizeReductionFactor >= bot.OwnSituation.NationsCount;
            }

            return bot.EnemiesPerception is {Count: > 0} &&
                   (IsTerriblyBehindLeader() || LostManyNationsInShortTime() || IsMerelyAShadowOfItsFormerGlory());
        }

        /// <summary>
        /// Watches only the switch to false. The callback disposes and forgets its own
        /// subscription, then removes the bot from _bots, so a later death is not reported twice.
        /// </summary>
        private void ObserveBotDeath(IBot bot)
        {
            _botSubscriptions[bot] = bot.Superpower.GetProperty<bool>(nameof(ISuperpower.IsAlive))
                .Where(a => !a)
                .Subscribe(a =>
                {
                    IBot removed = bot;

                    _botSubscriptions[removed].Dispose();
                    _botSubscriptions.Remove(removed);
                    _bots.Remove(removed);
                    BlindLog.Info($"Bots {bot} power was killed and bot was removed.");
                });
        }

        /// <summary>
        /// Superweapon1 is checked before Superweapon2, and at most one is used per call.
        /// </summary>
        private static bool TryBuildingSuperweapons(IBot bot)
        {
            if (bot.Superpower.Abilities.Superweapon1.State == AbilityState.Researched)
            {
                bot.Superpower.Abilities.Superweapon1.Use();
                return true;
            }

            if (bot.Superpower.Abilities.Superweapon2.State == AbilityState.Researched)
            {
                bot.Superpower.Abilities.Superweapon2.Use();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Records the attacking superpower's id and the id of the superpower that owns the most
        /// countries hit by that strike.
        /// </summary>
        private readonly struct FirstStrike
        {
            public readonly int Attacker;
            public readonly int Target;

            public FirstStrike(int attacker, int target)
            {
                Attacker = attacker;
                Target = target;
            }
        }

        /// <summary>
        /// Acts only when strikes were recorded this tick and the bot's first-strike cooldown is
        /// full. If the bot launched one of them, it does nothing. If it is a target, it strikes
        /// back at that attacker. Otherwise it picks the attacker with the highest threat score and
        /// strikes it on an opportunism roll.
        /// </summary>
        private bool TryRespondingToFirstStrike(IBot bot)
        {
            if (_firstStrikesLaunched.Count == 0 || bot.Superpower.Abilities.FirstStrike.Cooldown.Progress < 1f)
            {
                return false;
            }

            int id = bot.SuperpowerId;
            float biggestThreat = -1f;
            int vulnerable = -1;

            for (int i = 0; i < _firstStrikesLaunched.Count; i++)
            {
                FirstStrike firstStrike = _firstStrikesLaunched[i];
                if (firstStrike.Attacker == id)
                {
                    // This powers already launched a first strike, there is nothing to do here.
                    return false;
                }

                if (firstStrike.Target == id)
                {
                    // This power is being targeted by a first strike and can respond with a defensive one.
                    return AttemptFirstStrike(bot, firstStrike.Attacker, _staticData.MinDefensiveFirstStrikeRockets);
                }

                SuperpowerStrengthPerception perception = bot.EnemiesPerception[i];
                float threat = perception.Vulnerability + perception.NationsCount / _nations.Entities.Count;
                
                if (threat >= biggestThreat)
                {
                    biggestThreat = threat;
                    vulnerable = firstStrike.Attacker;
                }
            }

            // Order matters here: the roll and the attempt only happen when an attacker was
            // chosen.
            return vulnerable >= 0 && Random.value < bot.Personality.Opportunism &&
                   AttemptFirstStrike(bot, vulnerable, _staticData.MinDefensiveFirstStrikeRockets);
        }

        /// <summary>
        /// This method is reached only after the opportunism roll in DoBotActionTick, and it rolls
        /// again here. So a bot with Opportunism 0.5 passes both rolls on about 25% of ticks. The
        /// target is the qualifying superpower with the largest grudge.
        /// </summary>
        private bool TryInitiatingFirstStrike(IBot bot)
        {
            if (_playTimeStorage.Value.PlayTime < _staticData.EarlyGameLength)
            {
                // Offensive first strike is only allowed after given minute.
                return false;
            }

            if (Random.value > bot.Personality.Opportunism || bot.Superpower.Abilities.FirstStrike.Cooldown.Progress < 1f)
            {
                // Only opportunistic bots and bot which can make first strikes use them offensively
                return false;
            }

            int self = bot.SuperpowerId;
            float biggestGrudge = -1f;
            int mostHatedId = -1;
            for (int i = 0; i < bot.EnemiesPerception.Count; i++)
            {
                int superpowerId = bot.EnemiesPerception[i].SuperpowerId;

                if (superpowerId == self)
                {
                    continue;
                }

                // Enemies below 40% of the global average Overall are ignored. For example, an
                // average of 10 and an enemy at 3 gives 0.3, so that enemy is skipped.
                bool isNegligible = bot.EnemiesPerception[i].Overall / bot.GlobalSituation.Overall < 0.4f;

                if (isNegligible)
                {
                    continue;
                }

                IGrudge grudge = bot.Superpower.Grudges.FirstOrDefault(g => g.OpponentId == superpowerId);
                if (grudge != null)
                {
                    mostHatedId = UpdateMostHated(grudge, superpowerId, mostHatedId, ref biggestGrudge);
                }
            }

            return mostHatedId >= 0 && AttemptFirstStrike(bot, mostHatedId, _staticData.MinAggressiveFirstStrikeRockets);
        }

        /// <summary>
        /// A grudge's weight is damage dealt plus damage launched. Because the comparison is
        /// strict, an earlier superpower keeps the top spot on a tie.
        /// </summary>
        private static int UpdateMostHated(IGrudge grudge, int superpowerId, int mostHatedId,
            ref float biggestGrudge)
        {
            float value = grudge.DamageDealt + grudge.DamageLaunched;

            if (value > biggestGrudge)
            {
                biggestGrudge = value;
                mostHatedId = superpowerId;
            }

            return mostHatedId;
        }

        /// <summary>
        /// Finds the superpower with the same id as the first session player's superpower and
        /// returns its total rocket count.
        /// </summary>
        private int CalculateDemilitarizationLevel()
        {
            ISuperpower player = _superpowersStorage
                .FirstOrDefault(s => s.StaticData.SuperpowerId == _sessionStorage.Value.Players[0].Superpower.StaticData.SuperpowerId);
            return player.GetTotalRocketCount();
        }

        /// <summary>
        /// The list is filled by EstablishFirstStrikeTarget and cleared after each action tick. The
        /// queue is filled by the notifier event and drained on each perception tick.
        /// </summary>
        private readonly List<FirstStrike> _firstStrikesLaunched;
        private readonly Queue<ISuperpower> _firstStrikers;

        /// <summary>
        /// Hardcore sessions use the separate hardcore actions-per-minute rate. The perception
        /// interval stays the same.
        /// </summary>
        private void OnSessionEstablished(IGameSession session)
        {
            _hardcoreMode = session.Description.HardcoreMode;
            _actionInterval = 60f / (_hardcoreMode ? _staticData.BotsHardcoreAPM : _staticData.BotsAPM);
        }

        /// <summary>
        /// Handling is deferred by queueing, so targets are worked out at a known point in the
        /// perception tick.
        /// </summary>
        private void OnFirstStrikeLaunched(ISuperpower attacker)
        {
            _firstStrikers.Enqueue(attacker);
        }

        /// <summary>
        /// Counts, across all offenders owned by the attacker, how many damaged countries each
        /// superpower owns. Countries with no matching nation are skipped. For example, hits on
        /// countries owned by 2, 2 and 5 make superpower 2 the target. On a tie, the pair later in
        /// the dictionary's enumeration wins.
        /// </summary>
        private void EstablishFirstStrikeTarget(ISuperpower attacker)
        {
            _offenders.Clear();
            _targets.Clear();
            int attackerId = attacker.StaticData.SuperpowerId;
            _offendersStorage.WhereNonAlloc(o => o.OwnerId == attackerId, _offenders);

            foreach (IOffender offender in _offenders)
            {
                foreach (int countryId in offender.DamageDistribution.Keys)
                {
                    INation nation = _nationsStorage.FirstOrDefault(n => n.GraphId == countryId);
                    if (nation == null)
                    {
                        continue;
                    }

                    if (!_targets.ContainsKey(nation.Owner))
                    {
                        _targets[nation.Owner] = 0;
                    }

                    _targets[nation.Owner]++;
                }
            }

            // If no hit country could be matched to a nation, no FirstStrike is recorded for this
            // attacker.
            if (_targets.Count == 0)
            {
                return;
            }

            int mostRiskyAttack = _targets.Aggregate((l, r) => l.Value > r.Value ? l : r).Key;
            _firstStrikesLaunched.Add(new FirstStrike(attackerId, mostRiskyAttack));
        }

        /// <summary>
        /// Releases the death subscriptions and detaches from the loop manager, the session storage
        /// and the first-strike notifier.
        /// </summary>
        public void Dispose()
        {
            _botSubscriptions?.Dispose();
            _loopManager.UnsubscribeTimeDependant(this);
            _sessionStorage.Added -= OnSessionEstablished;
            _firstStrikeNotifier.FirstStrikeLaunched -= OnFirstStrikeLaunched;
        }

        /// <summary>
        /// When set, OnUpdate returns at once, so neither timer advances and no bot perceives or
        /// acts.
        /// </summary>
        public bool Freeze { get; set; }
        public bool Override { get; set; }
    }
}

#pragma warning restore 618
