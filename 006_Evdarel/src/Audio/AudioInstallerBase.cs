/*
 * Sets up the Zenject bindings shared by the menu and gameplay audio installers. It registers a
 * pooled SFXUnit factory and an SFX controller singleton, then exposes that controller as
 * ISFXFactory to each type a subclass lists. It gives the serialized AudioMixer only to the types
 * the subclass lists. Subclasses call base.InstallBindings first and then add their own bindings,
 * using the repository and settings through the protected accessors.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using Evdarel.Audio.Music;
using Evdarel.Audio.SFX;
using Zenject;
using AudioSettings = Evdarel.Audio.Music.AudioSettings;

namespace Evdarel.Audio {
    public abstract class AudioInstallerBase<TInstaller, TSfxController> : MonoInstaller<TInstaller>
        where TInstaller : MonoInstaller<TInstaller> where TSfxController : ISFXFactory {
        [SerializeField] 
        private AudioMixer _mixer;
        
        [SerializeField] 
        private GameObject _sfxUnit;
        [SerializeField] 
        private Transform _sfxParent;
        
        [SerializeField] 
        private MusicRepository _musicRepository;
        [SerializeField] 
        private AudioSettings _audioSettings;
        
        protected abstract Type[] SfxControllerConsumerTypes { get; }
        protected abstract Type[] MixerConsumerTypes { get; }

        protected MusicRepository Repository => _musicRepository;
        protected AudioSettings Settings => _audioSettings;

        public override void InstallBindings() {
            // The pool starts with three SFXUnit instances made from the _sfxUnit prefab under
            // _sfxParent, and only TSfxController can receive this factory.
            Container.BindFactory<AudioClip, SFXUnit, SFXUnit.Factory>()
                .FromPoolableMemoryPool<AudioClip, SFXUnit, SFXUnit.Pool>(b => b
                    .WithInitialSize(3)
                    .FromComponentInNewPrefab(_sfxUnit)
                    .UnderTransform(_sfxParent))
                .WhenInjectedInto<TSfxController>();
            
            Container.BindInterfacesAndSelfTo<TSfxController>().AsSingle();
            
            // FromResolve reuses the single TSfxController bound just above, so every listed
            // consumer shares one instance.
            Container.Bind<ISFXFactory>().To<TSfxController>().FromResolve().WhenInjectedInto(SfxControllerConsumerTypes);

            Container.BindInstance(_mixer).WhenInjectedInto(MixerConsumerTypes);
        }
    }
}
