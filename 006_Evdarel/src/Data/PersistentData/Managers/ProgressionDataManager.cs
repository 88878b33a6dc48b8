/*
 * Holds player progression under the Progression container and lets the reset-progress cheat clear
 * it through the shared removal path.
 */
using System.Collections.Generic;
using Evdarel.Development.Cheats;
using JetBrains.Annotations;

namespace Evdarel.Data.PersistentData.Managers
{
    [UsedImplicitly]
    public sealed class ProgressionDataManager : PersistentDataManager<PersistentProgressionData>,
        IResetProgressCheat
    {
        public override string ContainerId => "Progression";

        /// <summary>
        /// Both lists are copied into new List instances, so adding or removing items in
        /// ConcreteData later does not change the returned snapshot.
        /// </summary>
        public override IPersistentData CopyData() => new PersistentProgressionData
        {
            GamesPlayed = ConcreteData.GamesPlayed,
            MaxOpponentsBeaten = ConcreteData.MaxOpponentsBeaten,
            WorldPeaceAchieved = ConcreteData.WorldPeaceAchieved,
            CharactersUnlocked = ConcreteData.CharactersUnlocked,
            SuperpowerPlayStats = new List<SuperpowerPlayStats>(ConcreteData.SuperpowerPlayStats),
            ConqueringAchievementsUnlocked = new List<string>(ConcreteData.ConqueringAchievementsUnlocked),
            MailSubmitted = ConcreteData.MailSubmitted,
            Faction = ConcreteData.Faction
        };

        /// <summary>
        /// Fields are reset in place, Faction to "NONE", and the lists are emptied rather than
        /// replaced, so ConcreteData keeps the same list instances.
        /// </summary>
        protected override void ClearData()
        {
            ConcreteData.GamesPlayed = 0;
            ConcreteData.MaxOpponentsBeaten = 0;
            ConcreteData.WorldPeaceAchieved = false;
            ConcreteData.CharactersUnlocked = 0;
            ConcreteData.MailSubmitted = false;
            ConcreteData.Faction = "NONE";
            ConcreteData.SuperpowerPlayStats.Clear();
            ConcreteData.ConqueringAchievementsUnlocked.Clear();
        }

        protected override PersistentProgressionData CreateEmpty() => PersistentProgressionData.CreateEmpty();

        /// <summary>
        /// Takes the same path as Clear: the data is emptied, then DataRemovalRequested is raised.
        /// </summary>
        public void ResetProgress() => RequestDataRemoval();
    }
}
