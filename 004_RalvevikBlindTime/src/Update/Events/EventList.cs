/*
 * Holds the subscribers of one priority and defers their removal. Unsubscribe only marks a
 * subscriber that is present, and FlushRemovalQueue drops the marked ones later. This keeps the
 * indices of Elements stable while a caller walks it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Ralvevik.BlindTime.Update.Listeners;
using JetBrains.Annotations;

namespace Ralvevik.BlindTime.Update.Events {
    internal sealed class EventList : IEventList {
        private readonly HashSet<IUpdateable> _scheduledForRemoval = new HashSet<IUpdateable>();
        private readonly List<IUpdateable> _elements = new List<IUpdateable>(CAPACITY);

        private const int CAPACITY = 5;

        public IReadOnlyList<IUpdateable> Elements => _elements;

        [PublicAPI]
        public bool IsEmpty => _elements.Count == 0;

        public override string ToString() => $"{nameof(IsEmpty)} = {IsEmpty}, Blocks = {_elements.Count}";

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [PublicAPI]
        public bool Subscribe(IUpdateable subscriber) {
            // Subscribing an element that is still listed cancels any pending removal and returns
            // false, so the element stays in the list without being added twice.
            if (_elements.Contains(subscriber)) {
                _scheduledForRemoval.Remove(subscriber);
                return false;
            }

            _elements.Add(subscriber);
            return true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [PublicAPI]
        public void Unsubscribe(IUpdateable subscriber) {
            if (_elements.Contains(subscriber)) {
                _scheduledForRemoval.Add(subscriber);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [PublicAPI]
        public void FlushRemovalQueue() {
            // List.Remove scans the list once for each marked element; the set holds each element
            // at most once.
            foreach (var element in _scheduledForRemoval) {
                _elements.Remove(element);
            }

            _scheduledForRemoval.Clear();
        }
    }
}
