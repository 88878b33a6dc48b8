/*
 * ScriptableObject asset, created from the Unity Create menu, that holds the credits entries in
 * serialized order and the text formats used to style them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evdarel.UiImplementation.Windows.Credits
{
    [CreateAssetMenu(menuName = "FS/UI/CreditsContent")]
    public class CreditsContentRepository : ScriptableObject
    {
        [SerializeField] private List<CreditsEntry>      _entries;
        [SerializeField] private List<CreditsTextFormat> _textFormats;

        public IReadOnlyList<CreditsEntry> CreditsEntries => _entries;
        public List<CreditsTextFormat>     TextFormats    => _textFormats;
    }
}
