/*
 * Wraps the credits repository, exposing its entries and indexing its text formats by entry type.
 * The constructor builds the index once, and a repeated entry type makes Dictionary.Add throw.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evdarel.UiImplementation.Windows.Credits
{
    public class CreditsContentProxy
    {
        private readonly CreditsContentRepository _contentRepository;
        private readonly Dictionary<int, CreditsTextFormat> _textFormatsLookup;

        public IReadOnlyList<CreditsEntry> CreditsEntries => _contentRepository.CreditsEntries;

        public CreditsContentProxy(CreditsContentRepository contentRepository)
        {
            _contentRepository = contentRepository;
            _textFormatsLookup = new Dictionary<int, CreditsTextFormat>(_contentRepository.TextFormats.Count);
            for (var i = 0; i < _contentRepository.TextFormats.Count; i++)
            {
                _textFormatsLookup.Add((int)_contentRepository.TextFormats[i].EntryType, _contentRepository.TextFormats[i]);
            }
        }

        public CreditsTextFormat GetTextFormat(CreditsEntryType entryType)
        {
            // An unknown type logs an error and returns null instead of throwing, so callers get
            // null for a type with no configured format.
            if (_textFormatsLookup.TryGetValue((int)entryType, out CreditsTextFormat format))
            {
                return format;
            }
            else
            {
                Debug.LogError($"Entry of type: {entryType} not found in credits content repository.");
                return null;
            }
        }
    }
}
