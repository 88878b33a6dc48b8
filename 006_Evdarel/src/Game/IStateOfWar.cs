/*
 * Singleton serializable flags for the war phase: drama, ceasefire, whether peace is possible, and
 * demilitarization. It also holds drama time and the countdown before a round starts.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;

namespace Evdarel.Game
{
    [Singleton]
    public interface IStateOfWar : ISerializableModel
    {
        bool IsDrama { get; set; }
        
        bool IsCeasefire { get; set; }
        
        [PutToStub]
        bool IsPeacePossible { get; set; }
        
        bool IsDemilitarization { get; set; }
        
        [PutToStub]
        float DramaTime { get; set; }

        [PutToStub]
        [InitExplicitly]
        int RoundStartCountdown { get; set; }
    }
}
