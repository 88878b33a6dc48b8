/*
 * Serializable URL set in the inspector and read-only from code.
 */
using System;
using UnityEngine;

namespace Evdarel.Utilities
{
    [Serializable]
    public sealed class WebLink
    {
        [SerializeField] private string _url;

        public string Url => _url;
    }
}
