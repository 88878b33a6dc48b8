/*
 * A summary row shows one dot per superpower, with a dash between each pair of neighbors. Setup
 * rebuilds the row from prefabs, and UpdateWidget recolors it: dots take the given colors, a dash
 * lights up when its two neighbors share a color, and the dots past aliveCount are painted dead.
 * Awake creates the lists that Setup and Clear rely on.
 */
using System.Collections.Generic;
using Evdarel.Diplomacy;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.UiImplementation.Widgets
{
    public sealed class DiplomacySummaryWidget : MonoBehaviour
    {
        [SerializeField] private GameObject _dotPrefab  = null;
        [SerializeField] private GameObject _dashPrefab = null;
        
        private Color _defaultColor;
        private Color _deadColor;

        private List<Image>      _dots;
        private List<Image>      _dashes;
        private List<GameObject> _spawned;

        [Inject]
        private void Init(TreatyColorProvider treatyColors)
        {
            _defaultColor = treatyColors.NoTreatyColor;
            _deadColor = treatyColors.DeadColor;
        }

        private void Awake()
        {
            _dots = new List<Image>();
            _dashes = new List<Image>();
            _spawned = new List<GameObject>();
        }

        public void Setup(int superpowerCount)
        {
            Clear();

            for (var i = 0; i < superpowerCount; i++)
            {
                var go = Instantiate(_dotPrefab, transform);
                _spawned.Add(go);
                _dots.Add(go.GetComponentInChildren<Image>(true));

                // n dots get n - 1 dashes; dash i sits between dot i and dot i + 1.
                if (i < superpowerCount - 1)
                {
                    go = Instantiate(_dashPrefab, transform);
                    _spawned.Add(go);
                    var dash = go.GetComponentInChildren<Image>(true);
                    // Dashes start hidden until UpdateWidget finds neighbors with the same color.
                    dash.color = Color.clear;
                    _dashes.Add(dash);
                }
            }
        }

        public void UpdateWidget(IReadOnlyList<Color> colors, int aliveCount)
        {
            // Dots beyond the length of colors keep the default no-treaty color.
            for (var i = 0; i < _dots.Count; i++)
                _dots[i].color = _defaultColor;
            
            for (var i = 0; i < colors.Count; i++)
                _dots[i].color = colors[i];

            for (var i = 0; i < _dashes.Count; i++)
                _dashes[i].color = Color.clear;
            
            for (var i = 1; i < colors.Count; i++)
            {
                // Example: colors red, red, blue light dash 0 in red and leave dash 1 clear.
                if (colors[i] == colors[i - 1])
                    _dashes[i - 1].color = colors[i];
            }
            
            // Treats the last Count - aliveCount dots as dead, overriding their colors; with
            // aliveCount at or above Count nothing changes.
            for (var i = _dots.Count - 1; i >= aliveCount; i--)
                _dots[i].color = _deadColor;
        }

        private void Clear()
        {
            // Unity destroys these at the end of the frame, but the lists are emptied at once.
            for (var i = 0; i < _spawned.Count; i++)
                Destroy(_spawned[i]);
            
            _spawned.Clear();
            _dots.Clear();
            _dashes.Clear();
        }
    }
}
