/*
 * On Awake, runs the inherited symbol and platform check and destroys the game object when it
 * passes; the OverrideEditor variant deactivates it and logs instead.
 */
using Evdarel.Utilities.Logging;
using UnityEngine;
using Zenject;

namespace Evdarel.PlatformUtils
{
    public sealed class DestroyPlatformDependent : PlatformDependent
    {
        private void Awake()
        {
            Apply();
        }

        protected override void Override()
        {
            Destroy(gameObject);
        }

        protected override void OverrideEditor()
        {
            BlindLog.Debug($"Turning off: {name}, because off platform dependent script.");
            gameObject.SetActive(false);
        }
    }
}
