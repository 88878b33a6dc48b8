/*
 * Creates a visual effect unit from its string id.
 */
using UnityEngine;

namespace Evdarel.VisualEffects.VFX
{
    public interface IVFXFactory
    {
        VFXUnit Create(string id);
    }
}
