using Evdarel.Utilities;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Rockets
{
    /// <summary>
    /// Pool of the views of one weapon type and level; a spawned view is handed its pool so it can
    /// return itself.
    /// </summary>
    [UsedImplicitly]
    public sealed class WeaponMemoryPool : MonoPoolableMemoryPool<IMemoryPool, MonoDisposablePoolItem>
    {
        public WeaponMemoryPool(WeaponTypeLevel typeLevel)
        {
            TypeLevel = typeLevel;
        }

        public WeaponTypeLevel TypeLevel { get; }
    }
}
