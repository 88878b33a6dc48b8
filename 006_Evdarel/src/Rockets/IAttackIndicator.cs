/*
 * Shows an attack marker at a position for a time, or hides it.
 */
using UnityEngine;

namespace Evdarel.Rockets
{
    public interface IAttackIndicator
    {
        void Show(Vector3 position, float time);
        void Hide();
    }
}
