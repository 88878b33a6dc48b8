/*
 * Registers the news bulletin's dependencies with the Zenject container. It binds the serialized
 * repositories as instances and a single INewsProvider that also receives the fallback language
 * code as an argument. Headline views are bound as a factory backed by a memory pool.
 */
namespace Evdarel.NewsBulletin
{
    using UnityEngine;
    using Zenject;

    public sealed class NewsBulletinInstaller : MonoInstaller<NewsBulletinInstaller>
    {
        [SerializeField] private NewsHeadlineView _headlineViewPrefab;
        [SerializeField] private Transform _disabledHeadlinesParent;
        [SerializeField] private string _fallbackLanguageCode;
        [SerializeField] private NewsRepository[] _repositories;

        public override void InstallBindings()
        {
            Container.BindInstances(_repositories);
            Container.Bind<INewsProvider>().To<ScriptableAggregatorNewsProvider>().AsSingle().WithArguments(_fallbackLanguageCode);
            Container.BindFactory<NewsHeadline, NewsHeadlineView, NewsHeadlineView.Factory>().FromPoolableMemoryPool<NewsHeadline, NewsHeadlineView, NewsHeadlineView.Pool>(binder =>
            {
                // Four views are created from the prefab up front and kept under the
                // disabled-headlines parent. NewsBulletinView reparents each view it spawns.
                binder.WithInitialSize(4)
                      .FromComponentInNewPrefab(_headlineViewPrefab)
                      .UnderTransform(_disabledHeadlinesParent);
            });
        }
        
    }
}
