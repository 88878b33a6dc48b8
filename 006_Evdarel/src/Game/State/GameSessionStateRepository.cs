/*
 * Indexes the injected states by their Type so a state can be fetched by type. ToDictionary throws
 * if two states share a Type, and Get throws for an unregistered type.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Evdarel.Game.State
{
    [UsedImplicitly]
    public class GameSessionStateRepository
    {
        private readonly IReadOnlyDictionary<GameSessionStateType, IGameSessionState> _states;
    
        public GameSessionStateRepository(List<IGameSessionState> states)
        {
            _states = states.ToDictionary(k => k.Type, v => v);
        }
    
        public IGameSessionState Get(GameSessionStateType type)
        {
            return _states[type];
        }
    }
}
