using System.Collections.Generic;
using UnityEngine;

namespace Evdarel.UiSystem
{
    /// <summary>
    /// The window and group prefabs of one UI setup; each has its controller on the root.
    /// </summary>
    [CreateAssetMenu(fileName = "UiSettings", menuName = "FS/UI/Settings")]
    public sealed class UiSettings : ScriptableObject
    {
        [SerializeField] private List<GameObject> _windowsToRegister = new List<GameObject>();

        public IReadOnlyList<GameObject> WindowsToRegister => _windowsToRegister;
    }
}
