/*
 * Turns two public methods, meant to be wired to scroll drag callbacks, into events that
 * SocialHubView uses to pause and resume snapping.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Evdarel.UiImplementation.Windows.MainMenu
{
    public class ScrollRectInteractionEvent : MonoBehaviour
    {
        public event Action NotifyDragStart;
        public event Action NotifyDragEnd;

        public void DragEnd()
        {
            NotifyDragEnd?.Invoke();
        }

        public void OnDrag()
        {
            NotifyDragStart?.Invoke();
        }
    }
}
