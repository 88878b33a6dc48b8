using System.Collections;
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.BlindUtilities.DebugUtilities;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Rockets
{
    /// <summary>
    /// An indicator that hides itself once its time is up, for marks the player does not act on
    /// (a target out of range).
    /// </summary>
    [UsedImplicitly]
    public sealed class TemporaryAttackIndicator : IAttackIndicator
    {
        private readonly IAttackIndicator _indicator;
        private readonly ICoroutineDispatcher _coroutines;
        private long _hiding = -1;

        public TemporaryAttackIndicator(IAttackIndicator indicator, ICoroutineDispatcher coroutines)
        {
            _indicator = indicator.AssertNotNull();
            _coroutines = coroutines.AssertNotNull();
        }

        public void Show(Vector3 position, float time)
        {
            _coroutines.Stop(_hiding);
            _indicator.Show(position, time);
            _hiding = _coroutines.Run(HideAfter(time));
        }

        public void Hide()
        {
            _coroutines.Stop(_hiding);
            _indicator.Hide();
        }

        private IEnumerator HideAfter(float time)
        {
            yield return new WaitForSeconds(time);
            _indicator.Hide();
        }
    }
}
