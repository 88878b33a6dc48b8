/*
 * Spawns a dirty bomb warhead object for each dirty bomb hit in the model. On binding, it first
 * creates objects for entries already present, then subscribes to later additions. The
 * subscription lives in the presenter's Subscriptions. Only the injected constructor sets the
 * warhead prefab.
 */
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Presenter;
using Ralvevik.BlindUtilities.DebugUtilities;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Evdarel.Rockets.Offenders
{
    [UsedImplicitly]
    public class OffendersHitHistoryReactivePresenter : ReactivePresenter<OffendersHitHistoryModel>
    {
        private readonly Transform _dirtyBombWarheadPrefab;

        [Inject]
        public OffendersHitHistoryReactivePresenter(OffendersHitHistoryModel model, Transform dirtyBombWarheadPrefab) : this(model)
        {
            _dirtyBombWarheadPrefab = BlindAssertions.AssertNotNull(dirtyBombWarheadPrefab);
        }

        public OffendersHitHistoryReactivePresenter(OffendersHitHistoryModel model) : base(model)
        {
        }

        protected override void BindDataSourceImpl(OffendersHitHistoryModel model)
        {
            // Looks up the collection by the same property name the model registers.
            ReactiveCollection<DirtyBombHitEntry> dirtyBombHits = model.GetCollection<DirtyBombHitEntry>(nameof(OffendersHitHistoryModel.DirtyBombHits));

            // ObserveAdd reports only later additions, so entries already loaded are replayed
            // first.
            for (int i = 0; i < dirtyBombHits.Count; i++)
            {
                OnDirtyBombHit(dirtyBombHits[i]);
            }

            dirtyBombHits.ObserveAdd()
                .Select(evt => evt.Value)
                .Subscribe(OnDirtyBombHit)
                .AddTo(Subscriptions);
        }

        private void OnDirtyBombHit(DirtyBombHitEntry entry)
        {
            // Instantiated without a parent, so the local values set below are also world values.
            Transform dirtyBombTransform = Object.Instantiate(_dirtyBombWarheadPrefab);
            dirtyBombTransform.localScale = entry.Scale * Vector3.one;
            // The Vector2 converts to a Vector3 with z = 0, so only X and Y rotations apply.
            dirtyBombTransform.localRotation = Quaternion.Euler(entry.XyEulerAngles);
            dirtyBombTransform.localPosition = entry.Position;
        }
    }
}
