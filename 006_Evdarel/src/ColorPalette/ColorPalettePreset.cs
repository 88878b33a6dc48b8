/*
 * Palette asset that looks up colours and colour blocks by string id. Two dictionaries are built
 * from the serialized lists on first access and then kept, so later edits to the lists do not
 * reach them. Plain colours are checked before groups. An id present in both lists therefore gives
 * the plain colour in GetColor but the group in GetColorBlock.
 */
using System;
using System.Collections.Generic;
using Evdarel.Utilities.Logging;
using UnityEngine;
using UnityEngine.UI;

namespace Evdarel.ColorPalette
{
    /// <summary>
    /// Named colours, plus named colour groups that give a selectable its colour per state.
    /// </summary>
    [CreateAssetMenu(fileName = "ColorPalette", menuName = "FS/Color palette")]
    public sealed class ColorPalettePreset : ScriptableObject
    {
        [SerializeField] private List<NamedColor> _colors = new List<NamedColor>();
        [SerializeField] private List<ColorGroup> _groups = new List<ColorGroup>();

        /// <summary>
        /// Both stay null until they are first read through ColorsById or GroupsById.
        /// </summary>
        private Dictionary<string, Color> _colorsById;
        private Dictionary<string, ColorBlock> _groupsById;

        /// <summary>
        /// A null id returns false before the dictionary is touched, because Dictionary throws on a
        /// null key.
        /// </summary>
        public bool HasColorWithId(string id) => id != null && ColorsById.ContainsKey(id);

        public bool HasGroupWithId(string id) => id != null && GroupsById.ContainsKey(id);

        /// <summary>
        /// A group id gives the group's normal colour; an unknown id is logged and gives white.
        /// </summary>
        public Color GetColor(string id)
        {
            if (HasColorWithId(id))
            {
                return ColorsById[id];
            }

            if (HasGroupWithId(id))
            {
                // A group id gives only the group's normal state.
                return GroupsById[id].normalColor;
            }

            // name is the asset's name.
            BlindLog.Error($"Color palette {name} has no color with id: {id}");
            return Color.white;
        }

        /// <summary>
        /// A single colour id gives a block with that colour in every state.
        /// </summary>
        public ColorBlock GetColorBlock(string id)
        {
            // Groups are checked first here, the reverse of GetColor, so a group keeps its
            // per-state colours.
            if (HasGroupWithId(id))
            {
                return GroupsById[id];
            }

            // An unknown id has already been logged in GetColor and yields an all-white block.
            var color = GetColor(id);
            var block = new ColorBlock
            {
                normalColor = color,
                highlightedColor = color,
                pressedColor = color,
                selectedColor = color,
                disabledColor = color,
                colorMultiplier = 1f,
                fadeDuration = 0.1f
            };
            return block;
        }

        private Dictionary<string, Color> ColorsById
        {
            get
            {
                if (_colorsById == null)
                {
                    _colorsById = new Dictionary<string, Color>();
                    // A null list gives an empty dictionary. For a duplicate id the indexer
                    // overwrites, so the last entry is kept.
                    foreach (var color in _colors ?? new List<NamedColor>())
                    {
                        _colorsById[color.Id] = color.Color;
                    }
                }

                return _colorsById;
            }
        }

        private Dictionary<string, ColorBlock> GroupsById
        {
            get
            {
                if (_groupsById == null)
                {
                    _groupsById = new Dictionary<string, ColorBlock>();
                    // Same rules as colours: a null list gives an empty dictionary and the last
                    // duplicate wins.
                    foreach (var group in _groups ?? new List<ColorGroup>())
                    {
                        _groupsById[group.Id] = group.Colors;
                    }
                }

                return _groupsById;
            }
        }

        [Serializable]
        private class NamedColor
        {
            [SerializeField] private string _id;
            [SerializeField] private Color _color = Color.white;

            /// <summary>
            /// A missing id becomes the empty string so it can be a dictionary key.
            /// </summary>
            public string Id => _id ?? string.Empty;
            public Color Color => _color;
        }

        [Serializable]
        private class ColorGroup
        {
            [SerializeField] private string _id;
            [SerializeField] private ColorBlock _colors;

            /// <summary>
            /// A missing id becomes the empty string, as for colours.
            /// </summary>
            public string Id => _id ?? string.Empty;
            public ColorBlock Colors => _colors;
        }
    }
}
