/*
 * Adds main-menu audio to the shared installer: menu music, volume control and the letters sound
 * player, plus the main-menu music list and settings. The SFX controller goes to buttons, the
 * radial UI and announcements, and the mixer goes to volume and menu music.
 */
using System;
using UnityEngine;
using Evdarel.Audio.Components;
using Evdarel.Audio.Music;
using Evdarel.Audio.SFX;
using Evdarel.UiImplementation.RadialUi;
using Evdarel.UiImplementation.Widgets;
using Zenject;

namespace Evdarel.Audio {
    public sealed class GlobalAudioInstaller : AudioInstallerBase<GlobalAudioInstaller, UiSFXController> {
        [SerializeField] 
        private AudioSource _mainMenuSource;
        
        [SerializeField] 
        private LettersSFXPlayer.Settings _lettersSettings;

        public override void InstallBindings() {
            base.InstallBindings();

            // The MainMenuMusicPlayer is created here directly around _mainMenuSource rather than
            // resolved from the container. NonLazy starts the controller at once.
            Container.Bind<MainMenuMusicController>().AsSingle().WithArguments(new MainMenuMusicPlayer(_mainMenuSource)).NonLazy();

            // Also bound through its interfaces, so consumers can depend on IVolumeController.
            Container.BindInterfacesAndSelfTo<VolumeController>().AsSingle();

            Container.Bind<LettersSFXPlayer>().AsSingle().WithArguments(_lettersSettings);

            Container.BindInstance(Repository.MainMenuMusic);
            Container.BindInstance(Settings.MainMenuSettings);
        }

        protected override Type[] SfxControllerConsumerTypes {
            get {
                return new[] {typeof(ButtonPressSound), typeof(RadialUiView), typeof(AnnouncementView)};
            }
        }

        protected override Type[] MixerConsumerTypes {
            get { return new[] {typeof(VolumeController), typeof(MainMenuMusicController)}; }
        }
    }
}
