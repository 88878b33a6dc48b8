using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.AsyncLoading;
using Evdarel.Easings;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Evdarel.Rockets.View
{
    /// <summary>
    /// The rocket views of offenders and defenders: a pooled weapon view of the type and level, told
    /// its model and trajectory. Ready once every weapon prefab has loaded.
    /// </summary>
    [UsedImplicitly]
    public sealed class RocketViewFactory : IFactory<int, WeaponTypeLevel, Easing, RocketView>, IPromise<IFactory<int, WeaponTypeLevel, Easing, RocketView>>
    {
        private readonly WeaponViewRepository _views;

        public RocketViewFactory(WeaponViewRepository views)
        {
            _views = views.AssertNotNull();
        }

        public bool IsReady => _views.IsReady;

        public IFactory<int, WeaponTypeLevel, Easing, RocketView> Value => IsReady ? this : null;

        public RocketView Create(int modelId, WeaponTypeLevel typeLevel, Easing trajectory)
        {
            var view = _views.Create(typeLevel).GetComponent<RocketView>();
            view.ModelId = modelId;
            view.Trajectory = trajectory;
            return view;
        }

        public IDisposable Subscribe(IObserver<IFactory<int, WeaponTypeLevel, Easing, RocketView>> observer) =>
            _views.Select(_ => (IFactory<int, WeaponTypeLevel, Easing, RocketView>)this).Subscribe(observer);
    }
}
