/*
 * Drives gameplay music from a StateOfWarModel. If the countdown is already zero when binding, it
 * starts drama or normal music straight away. Otherwise it plays a tick for each positive
 * countdown value and finishes the countdown at zero. After that, changes to the drama flag switch
 * between drama and normal music.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Presenter;
using Evdarel.Audio.Music;
using static Evdarel.Audio.Music.AudioSettings;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Evdarel.Game
{
    using static BlindAssertions;

    [UsedImplicitly]
    public class StateOfWarReactivePresenter : ReactivePresenter<StateOfWarModel>
    {
        private readonly Gameplay _settings;
        private readonly GameplayMusicPlayer _musicPlayer;

        public StateOfWarReactivePresenter(StateOfWarModel model) : base(model)
        {
        }

        [Inject]
        public StateOfWarReactivePresenter(StateOfWarModel model, GameplayMusicPlayer musicPlayer,
            Gameplay settings) : base(model)
        {
            _settings = AssertNotNull(settings);
            _musicPlayer = AssertNotNull(musicPlayer);
        }

        protected override void BindDataSourceImpl(StateOfWarModel model)
        {
            // Only an exact zero counts as a finished countdown here. A negative countdown takes
            // the subscription branch, where negative values are filtered out.
            if (model.RoundStartCountdown == 0)
            {
                SetupInitialMusicState(model);
            }
            else
            {
                model.GetProperty<int>(nameof(StateOfWarModel.RoundStartCountdown))
                    .Where(timer => timer >= 0)
                    .Subscribe(timer =>
                    {
                        if (timer > 0)
                        {
                            _musicPlayer.PlayCountdownTick();
                            return;
                        }

                        if (timer == 0)
                        {
                            _musicPlayer.FinishCountdown();
                        }
                    }).AddTo(Subscriptions);
            }

            // Skip(1) drops the first emitted value, so only later changes trigger transitions.
            model.GetProperty<bool>(nameof(StateOfWarModel.IsDrama)).Skip(1).Subscribe(isDrama =>
            {
                if (isDrama)
                {
                    _musicPlayer.TransitionToDrama();
                }
                else
                {
                    _musicPlayer.TransitionToNormal();
                }
            }).AddTo(Subscriptions);
        }

        private void SetupInitialMusicState(IStateOfWar model)
        {
            if (model.IsDrama)
            {
                // Passes the maximum drama duration minus DramaTime. For example, a maximum of 30
                // and a DramaTime of 12 pass 18.
                _musicPlayer.PlayDramaMusic(_settings.MaxDramaDuration - model.DramaTime);
            }
            else
            {
                _musicPlayer.PlayNormalMusic();
            }
        }
    }
}
