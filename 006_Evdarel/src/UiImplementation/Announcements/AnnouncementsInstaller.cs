/*
 * Registers the announcement pipeline in the Zenject container: one shared presenter, the visuals
 * asset, and one announcer per event kind. Each announcer gets its own AnnouncementData through
 * WithArguments, so the base Announcer knows its color, sound, priority and major flag.
 * City-destroyed and imminent-impact announcers are wrapped in a BufferedAnnouncer decorator.
 * Superpower announcers share one contract, told apart by SuperpowerAnnouncementType ids. The
 * diplomacy and win-unlock announcers get views taken from their own windows instead of going
 * through the presenter.
 */
using Evdarel.Cities;
using Evdarel.Diplomacy;
using Evdarel.Game.Ending;
using Evdarel.Research.Data;
using Evdarel.Rockets;
using Evdarel.Superpowers;
using Evdarel.UiImplementation.Announcements.Announcers;
using Evdarel.UiImplementation.Widgets;
using Evdarel.UiImplementation.Windows;
using Evdarel.UiSystem.BaseTypes;
using UnityEngine;
using Zenject;

namespace Evdarel.UiImplementation.Announcements
{
    public sealed class AnnouncementsInstaller : MonoInstaller<AnnouncementsInstaller>
    {
        [SerializeField]
        private AnnouncementsVisualsRepository _announcementsVisuals;

        public override void InstallBindings()
        {
            Container.Bind<AnnouncementsPresenter>().AsSingle();
            // Binding the asset instance lets every Announcer receive it as its visualsRepository
            // argument, besides the specific AnnouncementData passed to it below.
            Container.BindInstance(_announcementsVisuals);

            Container.BindInterfacesAndSelfTo<ResearchAnnouncer>().AsSingle()
                .WithArguments(_announcementsVisuals.ResearchCompleted);
            Container.BindInterfacesAndSelfTo<SuperweaponResearchAnnouncer>().AsSingle()
                .WithArguments(_announcementsVisuals.SuperweaponResearchStarted);

            BindBufferedReporter<CityDestroyedAnnouncementReporter, CityData>(_announcementsVisuals.CityDestroyed,
                _announcementsVisuals.CityDestroyedBufferTime);
            BindBufferedReporter<ImminentImpactAnnouncer, ImminentImpactAnnouncementData>(
                _announcementsVisuals.ImminentImpact, _announcementsVisuals.ImminentImpactBufferTime);

            BindSuperpowerReporter<SuperpowerAnnihilationAnnouncer>(SuperpowerAnnouncementType.Destruction,
                _announcementsVisuals.SuperpowerDestruction);
            BindSuperpowerReporter<SuperpowerSurrenderAnnouncer>(SuperpowerAnnouncementType.Surrender,
                _announcementsVisuals.SuperpowerSurrender);
            BindSuperpowerReporter<ConquerUnlocksAnnouncer>(SuperpowerAnnouncementType.Unlock,
                _announcementsVisuals.SuperpowerUnlock);
            BindSuperpowerReporter<FirstStrikeAnnouncer>(SuperpowerAnnouncementType.FirstStrike,
                _announcementsVisuals.FirstStrike);
            BindSuperpowerReporter<ArsenalReductionAnnouncer>(SuperpowerAnnouncementType.ArsenalReduction,
                _announcementsVisuals.ArsenalReduction);

            Container.BindInterfacesAndSelfTo<DiplomacyAnnouncer>().AsSingle();
            // Because of WhenInjectedInto, this queue reaches only DiplomacyAnnouncer and plays on
            // the DiplomacyWindow's announcement view, so diplomacy results never go through
            // AnnouncementsPresenter or its two queues.
            Container.Bind<AnnouncementsPlaybackQueue>()
                .FromResolveGetter<DiplomacyWindow>(window => new AnnouncementsPlaybackQueue(window.AnnouncementView))
                .WhenInjectedInto<DiplomacyAnnouncer>();

            // Bound only to its interfaces, so the concrete type cannot be resolved directly; the
            // two conditional bindings after it give it the GameEndingWindow as IUiController and
            // that window's AnnouncementView.
            Container.BindInterfacesTo<WinUnlocksAnnouncer>().AsSingle();
            Container.Bind<IUiController>().FromResolveGetter<GameEndingWindow>(window => window)
                .WhenInjectedInto<WinUnlocksAnnouncer>();
            Container.Bind<AnnouncementView>()
                .FromResolveGetter<GameEndingWindow>(window => window.AnnouncementView)
                .WhenInjectedInto<WinUnlocksAnnouncer>();

        }

        /// <summary>
        /// All five superpower announcers share the IAnnouncer&lt;SuperpowerAnnouncementData&gt;
        /// contract, so the enum id is the only thing that tells them apart. A consumer must
        /// resolve with the matching SuperpowerAnnouncementType id, and AsCached keeps one instance
        /// per id.
        /// </summary>
        private void BindSuperpowerReporter<TReporter>(SuperpowerAnnouncementType type, AnnouncementData data)
            where TReporter : Announcer<SuperpowerAnnouncementData>
        {
            Container.Bind<IAnnouncer<SuperpowerAnnouncementData>>()
                .WithId(type)
                .To<TReporter>().AsCached()
                .WithArguments(data);
        }

        /// <summary>
        /// Binding takes two steps. The concrete reporter is bound to IAnnouncer&lt;TData&gt;, then
        /// Decorate wraps it. Anyone resolving IAnnouncer&lt;TData&gt; gets the BufferedAnnouncer,
        /// which receives the inner reporter as its constructor argument, bufferTime through
        /// WithArguments and ILoopManager from the container.
        /// </summary>
        private void BindBufferedReporter<TReporter, TData>(AnnouncementData data, float bufferTime)
            where TReporter : Announcer<TData>
            where TData : struct
        {
            Container
                .Bind<IAnnouncer<TData>>()
                .To<TReporter>()
                .AsSingle()
                .WithArguments(data);

            Container.Decorate<IAnnouncer<TData>>()
                .With<BufferedAnnouncer<TData>>()
                .AsSingle()
                .WithArguments(bufferTime);
        }
    }
}
