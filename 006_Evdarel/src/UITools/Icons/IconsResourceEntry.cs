/*
 * A serializable name and sprite pair, set in the inspector and read through getters.
 */
using System;
using UnityEngine;

namespace Evdarel.UITools.Icons
{
    [Serializable]
    public class IconsResourceEntry
    {
        [SerializeField] private string _name;
        [SerializeField] private Sprite _sprite;

        public string Name => _name;
        public Sprite Sprite => _sprite;
    }
}
