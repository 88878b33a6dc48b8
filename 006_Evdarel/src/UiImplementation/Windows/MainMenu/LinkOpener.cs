/*
 * Opens an external link from a UI event by looking up the inspector-chosen link id in the
 * injected SocialHubLinkList and passing the result to Application.OpenURL.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.UiImplementation.Windows.MainMenu
{
    /// <summary>
    /// Empty marker attribute that carries no data and only tags string fields such as _linkId.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LinkIdAttribute : PropertyAttribute
    {
        
    }
    
    public class LinkOpener : MonoBehaviour
    {
        [SerializeField]
        [LinkId]
        private string _linkId;

        private SocialHubLinkList _linkList;

        /// <summary>
        /// Zenject calls this at injection, and OpenLink reads _linkList, so this must run before
        /// any click.
        /// </summary>
        [Inject]
        private void Init(SocialHubLinkList linkList)
        {
            _linkList = linkList.AssertNotNull();
        }

        [UsedImplicitly]
        public void OpenLink()
        {
            UnityEngine.Application.OpenURL(_linkList.GetLink(_linkId));
        }
    }
}
