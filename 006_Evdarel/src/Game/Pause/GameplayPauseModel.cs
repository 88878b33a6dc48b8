/*
 * Model holding one observable flag, IsPaused, whose getter and setter read and write a
 * SingleProperty directly.
 */
using Ralvevik.MVRP.Model;
using JetBrains.Annotations;

namespace Evdarel.Game.Pause
{
    [UsedImplicitly]
    public class GameplayPauseModel : Model<GameplayPauseModel>, IGameplayPause
    {
        private readonly SingleProperty<bool> _isPaused;

        public bool IsPaused
        {
            get => _isPaused.Value;
            set => _isPaused.Value = value;
        }
        
        public GameplayPauseModel(int id) : base(id)
        {
            _isPaused = new SingleProperty<bool>();
            // Runs after _isPaused is created; the presenter later looks this property up by the
            // name IsPaused.
            RegisterDataStreams(this);
            
        }
    }
}
