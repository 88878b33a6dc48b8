/*
 * Holds one first-strike progress action per superpower and hands it out as that superpower's
 * ability cooldown. Create with a time builds a fixed-time game action for the same owner, resets
 * the progress onto it and returns the same instance. Create without a time returns that instance
 * unchanged. The nested Provider looks up the superpower by its id before creating a storage.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Cooldowns;
using Evdarel.Superpowers;
using Evdarel.GameActions;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Ability
{
    [UsedImplicitly]
    public sealed class FirstStrikeLoadProgressStorage : IAbilityCooldownFactory
    {
        public FirstStrikeLoadProgressStorage(ISuperpower superpower, FirstStrikeLoadProgress.Factory factory, GameActionFactory gameActionFactory)
        {
            _gameActionFactory = gameActionFactory.AssertNotNull(nameof(gameActionFactory));
            _progress = factory.Create(superpower);
        }

        public IGameAction Create(float time, GameActionType type = GameActionType.Cooldown)
        {
            // The object returned is always the one shared progress action, never the new
            // fixed-time action itself.
            _progress.ResetCooldown(_gameActionFactory.Create(_progress.Owner, time, type, false));
            return _progress;
        }

        public IGameAction Create(GameActionType type = GameActionType.Cooldown)
        {
            return _progress;
        }

        public void Dispose()
        {
            _progress?.Dispose();
        }

        [UsedImplicitly]
        public class Provider : PlaceholderFactory<ISuperpower, FirstStrikeLoadProgressStorage>
        {
            private readonly IEntitiesStorage<ISuperpower> _powers;
            public Provider(IEntitiesStorage<ISuperpower> powers)
            {
                _powers = powers.AssertNotNull(nameof(powers));
            }

            public FirstStrikeLoadProgressStorage Create(int superpowerId)
            {
                ISuperpower superpower =_powers.FirstOrDefault(s => s.StaticData.SuperpowerId == superpowerId);
                return base.Create(superpower);
            }
        }

        private readonly GameActionFactory _gameActionFactory;
        private readonly FirstStrikeLoadProgress _progress;
    }
}
