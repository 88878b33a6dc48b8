/*
 * Asset mapping string ids to link strings, set in the inspector; ids are returned in array order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Evdarel.UiImplementation.Windows.MainMenu
{
    [CreateAssetMenu(menuName = "FS/UI/Social Hub Link List")]
    public class SocialHubLinkList : ScriptableObject
    {
        [Serializable]
        private class LinkIdPair
        {
            [SerializeField]
            private string _id = null;

            [SerializeField]
            private string _link = null;
            
            public string ID => _id;
            public string Link => _link;
        }

        [SerializeField]
        private LinkIdPair[] _links = null;

        /// <summary>
        /// Builds a new list on each access.
        /// </summary>
        public List<string> GetAllIds => _links.Select(a => a.ID).ToList();
        
        public string GetLink(string id)
        {
            // Returns the link of the first pair with that id, so earlier duplicates win; returns
            // null if no id matches.
            return _links.FirstOrDefault(a => a.ID == id)?.Link;
        }
    }
}
