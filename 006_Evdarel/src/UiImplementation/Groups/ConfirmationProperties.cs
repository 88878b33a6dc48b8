/*
 * Carries a confirmation popup's main translation id, its two option label ids and one callback
 * per option. All of them are set once in the constructor, which makes no null checks.
 */
using System;
using Evdarel.UiSystem.Group;

namespace Evdarel.UiImplementation.Groups
{
    public class ConfirmationProperties : GroupProperties
    {
        public string MainTranslationId { get; }
        public string Option1TranslationId { get; }
        public string Option2TranslationId { get; }

        public Action Option1 { get; }
        public Action Option2 { get; }

        /// <summary>
        /// textId becomes MainTranslationId. The other arguments map in the same order.
        /// </summary>
        public ConfirmationProperties(string textId, string option1Id, string option2Id, Action option1, Action option2)
        {
            MainTranslationId = textId;
            Option1TranslationId = option1Id;
            Option2TranslationId = option2Id;
            Option1 = option1;
            Option2 = option2;
        }
    }
}
