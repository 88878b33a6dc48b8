/*
 * Makes the local player's superpower leave diplomatic talks. On execution it reads the selected
 * superpower id from the session and finds the matching superpower in entity storage. It then
 * passes that superpower to the diplomacy controller.
 */
using Ralvevik.MVRP.Command;
using Evdarel.Session;
using Evdarel.Superpowers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;

namespace Evdarel.Diplomacy
{
    [UsedImplicitly]
    public sealed class AbortTalksCommand : Command
    {
        private readonly IDiplomacyController _diplomacyController;
        private readonly IEntitiesStorage<ISuperpower> _powersStorage;
        private readonly ISingletonStorage<ISession> _sessionStorage;

        public AbortTalksCommand(IDiplomacyController diplomacyController, IEntitiesStorage<ISuperpower> powersStorage, ISingletonStorage<ISession> sessionStorage)
        {
            _diplomacyController = diplomacyController.AssertNotNull();
            _powersStorage = powersStorage.AssertNotNull();
            _sessionStorage = sessionStorage.AssertNotNull();
        }

        /// <summary>
        /// Always returns true, so this command has no precondition.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }

        protected override void ExecuteImpl()
        {
            var localId = _sessionStorage.Value.GameSessionDescription.SelectedSuperpower;
            // Matches on StaticData.SuperpowerId. If no stored superpower has the selected id,
            // FirstOrDefault yields the default value (null here), and that is what reaches
            // LeaveTalks.
            ISuperpower localSuperpower = _powersStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == localId);
            _diplomacyController.LeaveTalks(localSuperpower);
        }
    }
}
