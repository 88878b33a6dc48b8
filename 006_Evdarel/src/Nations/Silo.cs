using System;
using Evdarel.Rockets;
using UniRx;

namespace Evdarel.Nations
{
    /// <summary>
    /// Rockets of one type in a nation: ready ones, ones being built and ones being taken apart.
    /// Every slot they fill counts toward the nation's silo capacity.
    /// </summary>
    public sealed class Silo : IDisposable
    {
        private readonly Subject<Unit> _changed = new Subject<Unit>();

        public Silo(WeaponType type)
        {
            Type = type;
        }

        public WeaponType Type { get; }
        public int ReadyCount { get; private set; }
        public int ConstructionCount { get; private set; }
        public int DeconstructionCount { get; private set; }
        public int TotalCount => ReadyCount + ConstructionCount + DeconstructionCount;
        public IObservable<Unit> Changed => _changed;

        public void ModifyReadyCount(int delta) => Set(ReadyCount + delta, ConstructionCount, DeconstructionCount);
        public void ModifyConstructionCount(int delta) => Set(ReadyCount, ConstructionCount + delta, DeconstructionCount);
        public void ModifyDeconstructionCount(int delta) => Set(ReadyCount, ConstructionCount, DeconstructionCount + delta);

        /// <summary>
        /// Uses one ready rocket.
        /// </summary>
        public void Spend() => ModifyReadyCount(-1);

        /// <summary>
        /// Removes up to count rockets, ready ones first, then those being built, then those being
        /// taken apart; returns how many could not be removed.
        /// </summary>
        public int Reduce(int count)
        {
            var ready = Math.Min(count, ReadyCount);
            var building = Math.Min(count - ready, ConstructionCount);
            var dismantling = Math.Min(count - ready - building, DeconstructionCount);
            Set(ReadyCount - ready, ConstructionCount - building, DeconstructionCount - dismantling);
            return count - ready - building - dismantling;
        }

        public void Dispose() => _changed.OnCompleted();

        private void Set(int ready, int construction, int deconstruction)
        {
            ready = Math.Max(0, ready);
            construction = Math.Max(0, construction);
            deconstruction = Math.Max(0, deconstruction);
            if (ready == ReadyCount && construction == ConstructionCount && deconstruction == DeconstructionCount)
            {
                return;
            }

            ReadyCount = ready;
            ConstructionCount = construction;
            DeconstructionCount = deconstruction;
            _changed.OnNext(Unit.Default);
        }
    }
}
