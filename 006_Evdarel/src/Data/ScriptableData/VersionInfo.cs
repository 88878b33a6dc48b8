/*
 * Editor-created asset that stores a version string and a commit hash and joins them as the
 * version followed by the hash in parentheses.
 */
using UnityEngine;

namespace Evdarel.Data.ScriptableData
{
    [CreateAssetMenu(menuName = "FS/Version info", fileName = "VersionInfo")]
    public sealed class VersionInfo : ScriptableObject
    {
        [SerializeField] private string _version = default;
        [SerializeField] private string _commitHash = default;

        public string InfoString => $"{_version} ({_commitHash})";
    }
}
