/*
 * Declares the tutorial sequences and the ids of their steps. The step ids are grouped under
 * comments naming each sequence, in the same order as the sequences, and an optional group comes
 * last. Neither enum sets explicit values, so each member's number comes from its position.
 * Inserting a member shifts the numbers of every member after it.
 */
namespace Evdarel.Tutorial
{
    /// <summary>
    /// All currently sequenced feature introductions, aka tutorials
    /// </summary>
    public enum TutorialSequence
    {
        Welcome,
        Defend,
        Expand,
        Research,
        Debuild,
        FirstStrike,
        Alliance,
        Load,
        Unlockables,
    }

    public enum TutorialStepId
    {
        // Welcome
        Welcome,
        Controls1,
        Controls2,
        Build,
        Attack1,
        Attack2,
        Time,

        // Defend
        Defend1,
        Defend2,

        // Expand
        Expand1,
        Expand2,

        // Research
        Research1,
        Research2,

        // Debuild
        Debuild,

        // First Strike
        FirstStrike1,
        FirstStrike2,

        // Unlockables
        Unlockables,
        ThankYou,
        Superweapons,
        Trident,

        // Optional
        Alliances,
        Save,
        Load,
        CapitalNations,
        Shortcuts,
        MultiNationSelect,
    }
}
