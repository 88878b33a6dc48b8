/*
 * Editor-created asset that lists named brushes and named groups whose members point at entries by
 * index; BrushProvider reads both lists once, at construction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Evdarel.VisualEffects.GlobeEffects
{
    [CreateAssetMenu(menuName = "FS/Globe/BrushSet", fileName = "Brush Set")]
    public sealed class BrushSet : ScriptableObject
    {
        [SerializeField] private List<BrushEntry> _entries;
        [SerializeField] private List<BrushGroup> _groups;

        public IReadOnlyList<BrushEntry> Entries => _entries;
        public IReadOnlyList<BrushGroup> Groups => _groups;

        [Serializable]
        public struct BrushEntry
        {
            [SerializeField] private string _name;
            [SerializeField] private Brush _brush;

            public string Name => _name;
            public Brush Brush => _brush;
        }

        [Serializable]
        public struct BrushGroup
        {
            [SerializeField] private string _name;
            /// <summary>
            /// Zero-based positions into _entries, not names, so reordering or removing entries
            /// changes which brushes a group resolves to.
            /// </summary>
            [SerializeField] private int[] _brushes;

            public string Name => _name;
            public int[] Brushes => _brushes;
        }
    }
}
