/*
 * Removes its superpower from whatever treaty it belongs to, through the diplomacy controller. The
 * command is available only while the world diplomacy holds a treaty for that power.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Storage;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Diplomacy
{
    /// <summary>
    /// Takes its superpower out of the treaty it is in.
    /// </summary>
    [UsedImplicitly]
    public sealed class LeavePactCommand : Command
    {
        private readonly IDiplomacyController _diplomacyController;
        private readonly ISingletonStorage<IWorldDiplomacy> _diplomacyStorage;
        private readonly ISuperpower _power;

        public LeavePactCommand(ISuperpower power, IDiplomacyController diplomacyController, ISingletonStorage<IWorldDiplomacy> diplomacyStorage)
        {
            _power = power.AssertNotNull();
            _diplomacyController = diplomacyController.AssertNotNull();
            _diplomacyStorage = diplomacyStorage.AssertNotNull();
        }

        /// <summary>
        /// This is false when no world diplomacy exists yet (Value is null), and also when the
        /// power is in no treaty.
        /// </summary>
        public override bool CanExecute() => _diplomacyStorage.Value?.GetPowersTreaty(_power) != null;

        protected override void ExecuteImpl() => _diplomacyController.LeaveTreaty(_power);

        /// <summary>
        /// Zenject supplies the superpower as the factory argument and takes the other constructor
        /// arguments from the container.
        /// </summary>
        [UsedImplicitly]
        public sealed class Factory : PlaceholderFactory<ISuperpower, LeavePactCommand>
        {
        }
    }
}
