/*
 * Returns the brush for a brush selection, for globe effects.
 */
namespace Evdarel.VisualEffects.GlobeEffects
{
    public interface IBrushProvider
    {
        Brush GetBrush(BrushSelection brushSelection);
    }
}
