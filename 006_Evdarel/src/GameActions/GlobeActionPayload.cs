/*
 * Carries a target position, as a Vector3, for an action on the globe.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.GameActions
{
    [UsedImplicitly]
    public class GlobeActionPayload
    {
        public Vector3 Target { get; set; }
    }
}
