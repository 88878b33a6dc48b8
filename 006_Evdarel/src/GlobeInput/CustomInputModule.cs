/*
 * Extends the standalone input module to report whether the pointer is over UI. The first touch is
 * checked before the mouse, and with no touch and no mouse the result is false.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Evdarel.GlobeInput
{
    public class CustomInputModule : StandaloneInputModule
    {
        public bool IsHoveringUi
        {
            get
            {
                if (Input.touchCount > 0)
                {
                    PointerEventData pointerEventData = GetTouchPointerEventData(Input.GetTouch(0), out _, out _);

                    // A hit counts as UI only when its object has a RectTransform. No hit gives
                    // false through the null-conditional.
                    return pointerEventData.pointerCurrentRaycast.gameObject?.transform is RectTransform;
                }

                if (!Input.mousePresent)
                    return false;

                // Passing true creates the pointer entry if it is missing, so pointer is never
                // null on the next line.
                GetPointerData(kMouseLeftId, out PointerEventData pointer, true);

                return pointer.pointerCurrentRaycast.gameObject?.transform is RectTransform;
            }
        }
    }
}
