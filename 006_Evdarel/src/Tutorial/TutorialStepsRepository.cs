/*
 * An asset that maps each tutorial step id to its localized title, localized description and
 * image.
 */
using I2.Loc;
using UnityEngine;

namespace Evdarel.Tutorial
{
    [CreateAssetMenu(menuName = "FS/UI/Tutorial Steps Repository")]
    public class TutorialStepsRepository : ScriptableObject
    {
        [SerializeField] private TutorialStep[] _steps;

        public TutorialStep GetStep(TutorialStepId id)
        {
            // The enum's integer value is used directly as the array index, so _steps must be
            // ordered to match TutorialStepId. An id with value 3 returns _steps[3], whatever that
            // entry's own _id says.
            int idNumber = (int)id;
            if (idNumber < 0 || idNumber >= _steps.Length)
            {
                Debug.LogError($"passed tutorial step id is out of range: {id}");
                return null;
            }

            return _steps[idNumber];
        }
    }

    [System.Serializable]
    public class TutorialStep
    {
        [SerializeField] private TutorialStepId _id;
        [SerializeField] private LocalizedString _titleText;
        [SerializeField] private LocalizedString _descriptionText;
        [SerializeField] private Sprite _image;

        public LocalizedString TitleText => _titleText;
        public LocalizedString DescriptionText => _descriptionText;
        public Sprite Sprite => _image;
        public TutorialStepId ID => _id;
    }
}
