using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Storage;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Diplomacy
{
    /// <summary>
    /// Asks for talks with the superpower whose id is the parameter; made once per superpower,
    /// for the superpower whose id it is created with.
    /// </summary>
    [UsedImplicitly]
    public sealed class NegotiateCommand : Command<int>
    {
        private readonly IDiplomacyController _diplomacyController;
        private readonly IEntitiesStorage<ISuperpower> _powersStorage;
        private readonly ISingletonStorage<IWorldDiplomacy> _diplomacyStorage;
        private readonly int _askingPowerId;

        public NegotiateCommand(int askingPowerId, IDiplomacyController diplomacyController,
                                IEntitiesStorage<ISuperpower> powersStorage, ISingletonStorage<IWorldDiplomacy> diplomacyStorage)
        {
            _askingPowerId = askingPowerId;
            _diplomacyController = diplomacyController.AssertNotNull();
            _powersStorage = powersStorage.AssertNotNull();
            _diplomacyStorage = diplomacyStorage.AssertNotNull();
        }

        /// <summary>
        /// Both powers must be alive and different, and not already share a treaty.
        /// </summary>
        public override bool CanExecute()
        {
            var asking = GetPower(_askingPowerId);
            var receiving = GetPower(Value);
            if (asking == null || receiving == null || asking == receiving || !asking.IsAlive || !receiving.IsAlive)
            {
                return false;
            }

            var treaty = _diplomacyStorage.Value?.GetPowersTreaty(asking);
            return treaty == null || !treaty.IsMember(Value);
        }

        protected override void ExecuteImpl()
        {
            _diplomacyController.StartTalks(GetPower(_askingPowerId), GetPower(Value));
        }

        private ISuperpower GetPower(int id) => _powersStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == id);

        [UsedImplicitly]
        public sealed class Factory : PlaceholderFactory<int, NegotiateCommand>
        {
        }
    }
}
