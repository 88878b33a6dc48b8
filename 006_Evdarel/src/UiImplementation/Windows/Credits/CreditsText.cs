/*
 * A pooled credits line whose text, color, font size and height come from the format for its entry
 * type. The nested Zenject pool runs Setup on each spawn and places the object under the requested
 * parent; rotation is left to the caller.
 */
using Evdarel.ColorPalette;
using Ralvevik.BlindUtilities.DebugUtilities;
using TMPro;
using UnityEngine;
using Zenject;

namespace Evdarel.UiImplementation.Windows.Credits
{
    public class CreditsText : MonoBehaviour
    {
        [SerializeField] private TMP_Text _text;

        private RectTransform _rectTransform;
        private CreditsContentProxy _contentRepository;
        private ColorPalettePreset _colorPalette;

        private void Awake()
        {
            _rectTransform = (RectTransform)transform;
        }

        [Inject]
        private void Init(CreditsContentProxy repository, ColorPalettePreset colorPalette)
        {
            _contentRepository = repository.AssertNotNull();
            _colorPalette = colorPalette.AssertNotNull();
        }

        private void Setup(CreditsEntry entry)
        {
            CreditsTextFormat format = _contentRepository.GetTextFormat(entry.EntryType);

            // The translation id is shown as it is; no localization lookup happens here.
            _text.text = entry.TranslationId;
            _text.color = _colorPalette.GetColor(format.ColorId);
            _text.fontSize = format.FontSize;

            // Only the height changes; the width keeps the prefab's value.
            Vector2 size = _rectTransform.sizeDelta;
            size.y = format.YSize;
            _rectTransform.sizeDelta = size;
        }

        #region Pool

        public class MemoryPool : MonoMemoryPool<CreditsEntry, Transform, CreditsText>
        {
            protected override void Reinitialize(CreditsEntry entry, Transform parent, CreditsText textObject)
            {
                textObject.Setup(entry);
                Transform t = textObject.transform;
                // With worldPositionStays false the values stay local. Position and scale are then
                // reset, so a reused object starts at the parent's origin.
                t.SetParent(parent, false);
                t.localPosition = Vector3.zero;
                t.localScale = Vector3.one;
            }

            protected override void OnDespawned(CreditsText item)
            {
                base.OnDespawned(item);
                item.gameObject.SetActive(false);
            }
        }

        #endregion
    }
}
