/*
 * Confirmation popup that shows a main text and two option labels, looked up by translation id
 * from its ConfirmationProperties. When an option is picked it runs the matching callback and then
 * hides itself.
 */
using Evdarel.UiSystem.Group;
using Evdarel.Utilities.Logging;
using I2.Loc;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;

namespace Evdarel.UiImplementation.Groups
{
    public class ConfirmationGroup : GroupController<ConfirmationProperties>
    {
        [SerializeField]
        private TMP_Text _mainText;

        [SerializeField]
        private TMP_Text _option1Text;

        [SerializeField]
        private TMP_Text _option2Text;

        /// <summary>
        /// Runs after the base class has handled the new properties. Each label is set to
        /// LocalizationManager's translation for the matching id.
        /// </summary>
        protected override void OnPropertiesSet()
        {
            base.OnPropertiesSet();

            _mainText.text = LocalizationManager.GetTranslation(Properties.MainTranslationId);
            _option1Text.text = LocalizationManager.GetTranslation(Properties.Option1TranslationId);
            _option2Text.text = LocalizationManager.GetTranslation(Properties.Option2TranslationId);
        }

        /// <summary>
        /// Invoked from outside the code, as the UsedImplicitly attribute marks. Id 1 runs Option1
        /// and id 2 runs Option2.
        /// </summary>
        [UsedImplicitly]
        public void OnOptionSelected(int id)
        {
            switch (id)                     
            {
                case 1:
                    Properties.Option1();
                    break;
                case 2:
                    Properties.Option2();
                    break;
                // Any other id only logs an error and runs no callback.
                default:
                    BlindLog.Error($"Unrecognized id in confirmation group: {id}");
                    break;
            }

            // The group hides in every case, including after an unrecognized id.
            Hide();
        }
    }
}
