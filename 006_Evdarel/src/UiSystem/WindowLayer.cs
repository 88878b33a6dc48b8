/*
 * Both ShowUi overloads go through Open, which either queues the window or moves it to the top of
 * the stack. HideUi pulls a window out of the stack and, if it was the top, shows the new top
 * again. Both paths renumber sorting orders by stack position and raise WindowChanged with the new
 * top, and every hide of a stacked window then drains the pending queue.
 */
using System;
using System.Collections.Generic;
using Evdarel.UiSystem.BaseTypes;
using Evdarel.UiSystem.Window;

namespace Evdarel.UiSystem
{
    /// <summary>
    /// Keeps the open windows as a stack whose top is the current window. Opening a window that is
    /// not a popup hides the previous top if that one hides on foreground loss; closing the top
    /// shows the window below again. An Enqueue window opened over a popup waits until no popup is
    /// on top.
    /// </summary>
    public sealed class WindowLayer : UiLayer<IWindowController>
    {
        /// <summary>
        /// Index 0 is the bottom. UpdateSortingOrders uses each window's index as its canvas
        /// sorting order, so [A, B] gives A 0 and B 1.
        /// </summary>
        private readonly List<IWindowController> _stack = new List<IWindowController>();
        /// <summary>
        /// Holds each window with the properties it was opened with. OpenPending replays them first
        /// in, first out.
        /// </summary>
        private readonly Queue<(IWindowController window, IUiProperties properties)> _pending =
            new Queue<(IWindowController, IUiProperties)>();

        public event Action<IWindowController> WindowChanged;

        public IWindowController Current => _stack.Count > 0 ? _stack[_stack.Count - 1] : null;

        public IWindowController Get(string windowId)
        {
            return RegisteredUis.TryGetValue(windowId, out var window) ? window : null;
        }

        public void CloseCurrent()
        {
            if (Current != null)
            {
                HideUi(Current, true);
            }
        }

        public override void SetUiParent(IUiController controller)
        {
            controller.Transform.SetParent(transform, false);
        }

        public override void HideAll(bool animate)
        {
            _pending.Clear();
            if (_stack.Count == 0)
            {
                return;
            }

            // Copies the stack and clears it before any window hides, then hides from the top
            // down.
            var open = _stack.ToArray();
            _stack.Clear();
            for (int i = open.Length - 1; i >= 0; i--)
            {
                open[i].Hide(animate);
            }

            // Raised once with null, not once per closed window.
            WindowChanged?.Invoke(null);
        }

        protected override void ShowUi(IWindowController window)
        {
            Open(window, null);
        }

        protected override void ShowUi<TProperties>(IWindowController window, TProperties properties)
        {
            Open(window, properties);
        }

        protected override void HideUi(IWindowController window, bool withAnimation)
        {
            // The index is taken before hiding. A window that is not on the stack is still hidden,
            // but nothing else runs, including OpenPending.
            int index = _stack.IndexOf(window);
            window.Hide(withAnimation);
            if (index < 0)
            {
                return;
            }

            _stack.RemoveAt(index);
            // After RemoveAt, index equal to Count means the removed window was the top. For [A,
            // B, C], hiding C (index 2) leaves a Count of 2, so B becomes current; hiding B (index
            // 1) also leaves 2, so nothing changes on top.
            if (index == _stack.Count)
            {
                var next = Current;
                // The new top may have been hidden when it was covered. It is shown again without
                // properties.
                if (next != null && next.IsVisible == false)
                {
                    next.Show();
                }

                UpdateSortingOrders();
                WindowChanged?.Invoke(next);
            }

            OpenPending();
        }

        protected override void ProcessUiUnregister(IWindowController controller)
        {
            base.ProcessUiUnregister(controller);
            _stack.Remove(controller);
        }

        private void Open(IWindowController window, IUiProperties properties)
        {
            var previous = Current;
            // Queues only when a different popup is on top and the new window's behaviour is
            // Enqueue. Reopening the current window never queues.
            if (previous != null && previous != window && previous.IsPopup
                && ShowBehaviourOf(window, properties) == WindowShowBehaviour.Enqueue)
            {
                _pending.Enqueue((window, properties));
                return;
            }

            // Remove then Add moves an already open window to the top instead of adding it twice.
            _stack.Remove(window);
            _stack.Add(window);
            if (properties != null)
            {
                window.Show(properties);
            }
            else
            {
                window.Show();
            }

            // A popup leaves the window under it visible. A covered window that gets hidden stays
            // on the stack so a later close can show it again.
            if (previous != null && previous != window && previous.HideOnForegroundLost && window.IsPopup == false)
            {
                previous.Hide(true);
            }

            UpdateSortingOrders();
            WindowChanged?.Invoke(window);
        }

        private void OpenPending()
        {
            // Stops as soon as an opened window is a popup, because it becomes Current; the rest
            // keep waiting. This check also keeps Open from queueing the item again.
            while (_pending.Count > 0 && (Current == null || Current.IsPopup == false))
            {
                var (window, properties) = _pending.Dequeue();
                Open(window, properties);
            }
        }

        private void UpdateSortingOrders()
        {
            for (int i = 0; i < _stack.Count; i++)
            {
                _stack[i].SetSortingOrder(i);
            }
        }

        /// <summary>
        /// Reads the behaviour from the passed properties because the window's own overrides are
        /// only set once it is shown.
        /// </summary>
        private static WindowShowBehaviour ShowBehaviourOf(IWindowController window, IUiProperties properties)
        {
            return properties is IWindowProperties windowProperties && windowProperties.SuppressPrefabProperties
                ? windowProperties.WindowQueueShowBehaviour
                : window.WindowShowBehaviour;
        }
    }
}
