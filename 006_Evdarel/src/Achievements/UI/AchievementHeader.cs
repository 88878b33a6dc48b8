/*
 * Pooled UI row that shows one category title; Initialize only sets the text, so a reused instance
 * just needs a new call.
 */
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using Zenject;

namespace Evdarel.Achievements.UI
{
    public sealed class AchievementHeader : MonoBehaviour
    {
        [SerializeField]
        private TMP_Text _text;

        public void Initialize(string header)
        {
            _text.text = header;
        }

        [UsedImplicitly]
        public class Pool : MonoMemoryPool<AchievementHeader>
        {
        }
    }
}
