/*
 * Resolves brush selections from a BrushSet into brushes, either one named entry or a pick from a
 * named group. The constructor copies everything into two dictionaries up front, so GetBrush only
 * does lookups. Unknown names fall back to Brush.Red.
 */
using System.Collections.Generic;
using Evdarel.Utilities.Logging;
using static Ralvevik.BlindUtilities.DataUtilities.ListUtils;

namespace Evdarel.VisualEffects.GlobeEffects
{
    public sealed class BrushProvider : IBrushProvider
    {
        private readonly Dictionary<string, Brush> _brushes;
        private readonly Dictionary<string, Brush[]> _brushGroups;

        public BrushProvider(BrushSet set)
        {
            _brushes = new Dictionary<string, Brush>();
            for (int i = 0; i < set.Entries.Count; i++)
            {
                // Dictionary.Add throws on a repeated name, so entry names in a set must be
                // unique; the same holds for group names below.
                _brushes.Add(set.Entries[i].Name, set.Entries[i].Brush);
            }

            _brushGroups = new Dictionary<string, Brush[]>();
            for (int i = 0; i < set.Groups.Count; i++)
            {
                int[] brushes = set.Groups[i].Brushes;
                Brush[] brushesInGroup = new Brush[brushes.Length];
                for (int j = 0; j < brushes.Length; j++)
                {
                    int index = brushes[j];
                    // Group members are positions in Entries, so a group of {0, 2} copies the
                    // first and third entries' brushes; an index past the end of the list throws
                    // here.
                    brushesInGroup[j] = set.Entries[index].Brush;
                }

                _brushGroups.Add(set.Groups[i].Name, brushesInGroup);
            }
        }

        public Brush GetBrush(BrushSelection brushSelection)
        {
            if (brushSelection.IsGroup)
            {
                // A null Name, as in BrushSelection.Empty, makes this lookup throw
                // ArgumentNullException instead of falling back.
                if (!_brushGroups.TryGetValue(brushSelection.Name, out Brush[] groupedBrushes))
                {
                    return Brush.Red;
                }

                return groupedBrushes.PickRandom();
            }

            if (!_brushes.TryGetValue(brushSelection.Name, out Brush brush))
            {
                return Brush.Red;
            }

            return brush;
        }
    }
}
