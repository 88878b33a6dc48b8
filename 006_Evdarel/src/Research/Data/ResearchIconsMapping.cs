/*
 * Maps research names to icon keys set up in a Unity asset, then turns those keys into sprites
 * through an injected IconLibrary. The serialized pair list becomes a lookup dictionary after
 * deserialization. The library arrives later through injection, so both steps must be done before
 * GetIconForResearch is used.
 */
using System;
using System.Linq;
using Ralvevik.BlindUtilities.Attributes;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.UITools.Icons;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Research.Data
{
    [Serializable]
    public struct ResearchIconPair
    {
        [SerializeField] private string _researchName;

        [SerializeField, Icon] private string _icon;

        public string ResearchName => _researchName;

        public string Icon => _icon;
    }
    
    [CreateAssetMenu(fileName = "ResearchIcons.asset", menuName = "FS/UI/Research icons mapping")]
    public class ResearchIconsMapping : ScriptableObject, ISerializationCallbackReceiver
    {
        [SerializeField, OneLineProperty] private System.Collections.Generic.List<ResearchIconPair> _pairs;

        private System.Collections.Generic.Dictionary<string, string> _researchToIconMapping;
        private IconLibrary _library;

        [Inject]
        [UsedImplicitly]
        private void Init(IconLibrary library)
        {
            _library = library.AssertNotNull();
        }

        public void OnBeforeSerialize()
        { }

        public void OnAfterDeserialize()
        {
            // ToDictionary throws on a repeated research name, so each name may appear in only one
            // pair.
            _researchToIconMapping = _pairs.ToDictionary(k => k.ResearchName, v => v.Icon);
        }

        public Sprite GetIconForResearch(string research)
        {
            // An unknown research name gives null. A known name passes its icon key to the
            // library.
            return _researchToIconMapping.TryGetValue(research, out string key)? _library.GetIcon(key) : null;
        }
    }
}
