/*
 * An asset holding the authored tutorial sequences, which finds one by its first step id with a
 * linear search.
 */
using Evdarel.Utilities.Logging;
using UnityEngine;

namespace Evdarel.Tutorial
{
    [CreateAssetMenu(menuName = "FS/UI/Tutorial Sequence Repository")]
    public sealed class TutorialSequenceRepository : ScriptableObject
    {
        [SerializeField] public TutorialSequenceHolder[] _sequences;

        public TutorialSequenceHolder GetSequenceByFirstElement(TutorialStepId firstElement)
        {
            for (var i = 0; i < _sequences.Length; ++i)
            {
                // Only the first step of each sequence is compared. If two sequences start with
                // the same id, the earlier one in the array is returned.
                if (_sequences[i][0] == firstElement)
                {
                    return _sequences[i];
                }
            }

            BlindLog.Error($"Sequence with first element:{firstElement} not found!");
            // When nothing matches, the method logs the error and returns a default holder whose
            // step array is null.
            return default;
        }
    }

    [System.Serializable]
    public struct TutorialSequenceHolder
    {
        [SerializeField]
        private TutorialStepId[] _steps;

        public TutorialStepId this[int i] => _steps[i];

        public TutorialStepId[] Value => _steps;
    }
}
