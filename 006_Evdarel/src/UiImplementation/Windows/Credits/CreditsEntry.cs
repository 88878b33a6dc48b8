/*
 * One serializable credits line that pairs a localized text with an entry type, which a matching
 * CreditsTextFormat uses to style it.
 */
using UnityEngine;
using I2.Loc;
using System;

namespace Evdarel.UiImplementation.Windows.Credits
{
    [Serializable]
    public class CreditsEntry
    {
        [SerializeField] private LocalizedString _translationId;
        [SerializeField] private CreditsEntryType _entryType;

        public LocalizedString TranslationId => _translationId;
        public CreditsEntryType EntryType => _entryType;
    }
}
