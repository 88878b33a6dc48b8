/*
 * Exposes a parameterless Open method that passes the serialized web link to WebLinkUtility.Open.
 */
using Evdarel.Utilities;
using UnityEngine;

namespace Evdarel.UITools
{
    public sealed class Link : MonoBehaviour
    {
        [SerializeField]
        private WebLink _webLink;

        public void Open()
        {
            WebLinkUtility.Open(_webLink);
        }
    }
}
