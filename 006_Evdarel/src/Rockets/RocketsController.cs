using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Model;
using Evdarel.Cooldowns;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Rockets.Data;
using Evdarel.Superpowers;

namespace Evdarel.Rockets
{
    /// <summary>
    /// What the rocket launchers share: timed actions for a launch and the nation's cooldown after
    /// it.
    /// </summary>
    public abstract class RocketsController
    {
        private readonly IRocketsRepository _rocketsRepository;
        private readonly IModelFactory<ICooldown, IGameAction> _cooldownFactory;
        private readonly GameActionFactory _gameActionsFactory;

        protected RocketsController(IRocketsRepository rocketsRepository,
            IModelFactory<ICooldown, IGameAction> cooldownFactory,
            GameActionFactory gameActionsFactory)
        {
            _rocketsRepository = rocketsRepository.AssertNotNull();
            _cooldownFactory = cooldownFactory.AssertNotNull();
            _gameActionsFactory = gameActionsFactory.AssertNotNull();
        }

        protected IGameAction CreateAction(int superpowerId, float time, GameActionType type) =>
            _gameActionsFactory.Create(superpowerId, time, type, false);

        /// <summary>
        /// Keeps the nation busy for the weapon's cooldown. The cooldown action carries the type of
        /// the launch (Attack, Defend), so the nation shows what it is recovering from.
        /// </summary>
        protected void StartCooldown(ISuperpower power, INation from, WeaponType weapon, GameActionType type)
        {
            var action = CreateAction(power.StaticData.SuperpowerId, _rocketsRepository.GetByType(weapon).Cooldown, type);
            _cooldownFactory.Create(action);
            from.Activity = action;
        }
    }
}
