/*
 * Zenject installer for the UI layer. It instantiates the UI prefab and binds its UiManager, then
 * registers the assets assigned in the inspector along with presenters, a pool and services. Some
 * bindings reach only one consumer through WhenInjectedInto, and the tutorial steps asset is
 * chosen by platform when the bindings are installed.
 */
using System.Collections.Generic;
using Evdarel.Achievements.Platform;
using Evdarel.Audio;
using Evdarel.Cities;
using Evdarel.Data;
using Evdarel.Diplomacy;
using Evdarel.Game.Ending;
using Evdarel.Game.Ending.HiddenMessage;
using Evdarel.Options;
using Evdarel.Research.Data;
using Evdarel.Research.View;
using Evdarel.Superweapons;
using Evdarel.Tutorial;
using Evdarel.UiImplementation.Widgets;
using Evdarel.UiImplementation.Windows;
using Evdarel.UiImplementation.Windows.Credits;
using Evdarel.UiImplementation.Windows.MainMenu;
using Evdarel.UiSystem;
using Evdarel.UiSystem.Window;
using Evdarel.UITools.Icons;
using UnityEngine;
using Zenject;

namespace Evdarel.UiImplementation.Installers
{
    public class UiInstaller : MonoInstaller
    {
        [SerializeField]
        private GameObject _uiPrefab;
        
        [SerializeField]
        private SuperweaponUiDataRepository _superweaponUiRepository;

        [SerializeField]
        private List<IconsResource> _iconResources;

        [SerializeField]
        private ResearchIconsMapping _researchIcons;

        [SerializeField]
        private ResearchButtonData _researchButtonData;

        [SerializeField]
        private CreditsContentRepository _creditsContentRepository;

        [SerializeField]
        private CreditsText _creditsTextPrefab;

        [SerializeField]
        private GameObject _gameEndImpact;

        [SerializeField]
        private float _impactSpawnInterval;

        [SerializeField]
        private SuperweaponIconsRepository _superweaponIconsRepository;

        [SerializeField]
        private TutorialSequenceRepository _tutorialSequenceRepository;

        [SerializeField]
        private TreatyColors _treatyColors;
        
        [SerializeField]
        private TutorialStepsRepository _tutorialStepsRepositoryMobile;
        
        [SerializeField]
        private TutorialStepsRepository _tutorialStepsRepositoryDesktop;

        [SerializeField]
        private FactionDisplayData _factionDisplayData;

        [SerializeField]
        private SocialHubLinkList _linkList;

        public override void InstallBindings()
        {
            // NonLazy makes Zenject create the UiManager, and so instantiate the prefab, while the
            // container is set up rather than on first request. FromComponentInNewPrefab then
            // takes the UiManager component from that new instance.
            Container.BindInterfacesAndSelfTo<UiManager>().FromComponentInNewPrefab(_uiPrefab).AsSingle().NonLazy();
            Container.BindInstance(_superweaponUiRepository).AsSingle();
            Container.BindInstance(_researchButtonData).AsSingle();
            Container.BindInstance(_iconResources).AsSingle();
            Container.Bind<IconLibrary>().AsSingle();
            // QueueForInject makes the container inject into the existing _researchIcons object,
            // which Zenject did not create.
            Container.QueueForInject(_researchIcons);
            Container.BindInstance(_researchIcons).AsSingle();
            // Binds SuperweaponUiItem components found in children, with no AsSingle, so each
            // component found is offered.
            Container.Bind<SuperweaponUiItem>().FromComponentsInChildren(false);
            Container.Bind<CreditsContentProxy>().AsSingle().WithArguments(_creditsContentRepository);
               
            // Each pooled CreditsText is instantiated from the prefab's GameObject and supplies
            // its CreditsText component.
            Container.BindMemoryPool<CreditsText, CreditsText.MemoryPool>().FromComponentInNewPrefab(_creditsTextPrefab.gameObject);
            // The impact object and the spawn interval are bound only for
            // GameEndingImpactsPresenter. A bare GameObject or float is therefore not offered to
            // any other consumer.
            Container.BindInstance(_gameEndImpact).WhenInjectedInto<GameEndingImpactsPresenter>();
            Container.BindInstance(_impactSpawnInterval).WhenInjectedInto<GameEndingImpactsPresenter>();
            Container.BindInterfacesAndSelfTo<HiddenMessagePresenter>().AsSingle().NonLazy();
            // Unlike most instance bindings here, this one and the treaty colors binding have no
            // AsSingle.
            Container.BindInstance(_superweaponIconsRepository);
            Container.BindInstance(_tutorialSequenceRepository).AsSingle();

            // Mobile steps are the default. Only the Windows editor and the Windows player get the
            // desktop steps, so every other platform, non-Windows desktops included, gets the
            // mobile set.
            var tutorialSteps = _tutorialStepsRepositoryMobile;
            if (UnityEngine.Application.platform == RuntimePlatform.WindowsEditor ||
                UnityEngine.Application.platform == RuntimePlatform.WindowsPlayer)
            {
                tutorialSteps = _tutorialStepsRepositoryDesktop;
            }
            
            Container.BindInstance(tutorialSteps).AsSingle();
            Container.BindInterfacesAndSelfTo<TutorialSequencer>().AsSingle();
            Container.BindInterfacesTo<MailUnlockables>().AsSingle();
            // HotkeyRebindButton components from children are given only to HotkeyRebindWindow.
            Container.Bind<HotkeyRebindButton>().FromComponentsInChildren(false).WhenInjectedInto<HotkeyRebindWindow>();
            Container.BindInstance(_treatyColors);
            Container.BindInterfacesAndSelfTo<TreatyColorProvider>().AsSingle();
            Container.BindInterfacesAndSelfTo<ResolutionManager>().AsSingle();
            Container.BindInstance(_factionDisplayData).AsSingle();
            Container.BindInstance(_linkList).AsSingle();
        }
    }
}
