/*
 * Kinds of UI option an input may target; Anything is the default value 0.
 */
namespace Evdarel.GlobeInput
{
    public enum UIOptionConstraint
    {
        Anything,
        RadialUIOption,
        ResearchName,
        Nothing
    }
}
