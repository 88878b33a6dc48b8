/*
 * Plays a configured audio clip each time the object receives a pointer click. The sound object
 * comes from an SFX factory injected by Zenject.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Audio.SFX;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace Evdarel.Audio.Components
{
    public sealed class ButtonPressSound : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private AudioClip _clip = null;
        private ISFXFactory _sfxController;

        [Inject]
        private void Init(ISFXFactory sfxController)
        {
            _sfxController = sfxController.AssertNotNull(nameof(Init));
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A new SFX is requested on every click, with false as the second argument.
            _sfxController.GetSFX(_clip, false).Play();
        }
    }
}
