/*
 * Adds gameplay-scene audio on top of the shared installer: music controller and player, a
 * spatialized effect factory, countdown and clock sounds. Each binding is scoped with
 * WhenInjectedInto to a specific consumer, so other types cannot resolve these sources, clips or
 * window lists.
 */
using System;
using UnityEngine;
using Evdarel.Audio.Music;
using Evdarel.Audio.SFX;
using Evdarel.Countries;
using Evdarel.Diplomacy;
using Evdarel.Game;
using Evdarel.Research.View;
using Evdarel.Rockets.Effects;
using Evdarel.UiImplementation.Windows;
using Evdarel.UiSystem.Window;
using Zenject;
using AudioSettings = Evdarel.Audio.Music.AudioSettings;

namespace Evdarel.Audio {
    public sealed class GameplayAudioInstaller : AudioInstallerBase<GameplayAudioInstaller, WorldSFXController> {
        [SerializeField] 
        private AudioSource _musicSource;
        
        [SerializeField] 
        private AudioSource _bridgeSource;
        
        [SerializeField] 
        private AudioSource _pauseSource;

        [SerializeField] 
        private AudioClip _cobaltEffectSound;

        protected override Type[] SfxControllerConsumerTypes {
            get {
                return new[] {
                    typeof(SpawnSFX), 
                    typeof(SpatializedSFXFactory)
                };
            }
        }

        protected override Type[] MixerConsumerTypes {
            get { return new[] {typeof(GameplayMusicPlayer)}; }
        }

        public override void InstallBindings() {
            base.InstallBindings();

            // NonLazy creates the music controller when the container starts, even though nothing
            // requests it.
            Container.Bind<GameplayMusicController>().AsSingle().NonLazy();
            
            Container.BindInstance(Repository.GameplayMusic);
            Container.BindInstance(Settings.GameplaySettings);

            // This factory is built with the cobalt clip and a true flag, and only
            // CountryReactivePresenter receives it. SpatializedSFXFactory itself gets ISFXFactory
            // through SfxControllerConsumerTypes.
            Container.Bind<IFactory<Vector3, IDisposable>>().To<SpatializedSFXFactory>()
                .AsSingle()
                .WithArguments(_cobaltEffectSound, true)
                .WhenInjectedInto<CountryReactivePresenter>();

            // includeInactive also finds listeners on disabled child objects.
            Container.Bind<EffectsListener>().FromComponentsInChildren(includeInactive: true);
            Container.Bind<GameActionProgressListener>().FromComponentsInChildren(includeInactive: true);

            // The three sources are passed positionally, so their order must match the
            // GameplayMusicPlayer constructor's parameters.
            Container.BindInterfacesAndSelfTo<GameplayMusicPlayer>().AsSingle()
                .WithArguments(_musicSource, _bridgeSource, _pauseSource);
            
            Container.BindInterfacesTo<CountdownController>().AsSingle().NonLazy();
            // The countdown's float is read from the bound Gameplay settings at resolve time. This
            // depends on Settings.GameplaySettings being bound above as that type.
            Container.Bind<float>().FromResolveGetter<AudioSettings.Gameplay>(settings => settings.GameStartDelay)
                .WhenInjectedInto<CountdownController>();

            Container.BindInterfacesTo<ClockSoundController>().AsSingle().NonLazy();
            
            var childrenTypes = new[] {
                typeof(GamePauseWindow),
                typeof(ResearchWindow),
                typeof(DiplomacyWindow),
                typeof(Options.OptionsWindow)
            };

            // Each window type adds one WindowController binding. FromResolve takes the instance
            // from that window's own binding, and only ClockSoundController sees these bindings.
            foreach (var type in childrenTypes) {
                Container.Bind<WindowController>().To(type).FromResolve().WhenInjectedInto<ClockSoundController>();
            }
        }
    }
}
