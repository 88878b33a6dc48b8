/*
 * Plans and starts silo construction for one nation, using the command's Value as the weapon type.
 * CanExecute requires the nation to be idle and below its silo capacity, and the owning
 * superpower's effects to hold a positive count under that weapon's key. ExecuteImpl hands the
 * work to the construction controller and stores the returned activity on the nation. The
 * constructor finds the owning superpower by matching SuperpowerId to the nation's Owner. It then
 * subscribes to IRBM level, ICBM level and silo capacity changes so listeners re-query CanExecute,
 * and Dispose releases those subscriptions.
 */
using System;
using System.Linq;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Storage;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Evdarel.Constructions
{
    [UsedImplicitly]
    public sealed class ConstructCommand : Command<Rockets.WeaponType>, IBuildCommand
    {
        private readonly IConstructionController _constructionController;
        private readonly INation                 _nation;
        private readonly ISuperpower             _superpower;

        /// <summary>
        /// Example: with SiloCapacity 3 and three silos built, this is false even when no activity
        /// is running.
        /// </summary>
        public bool IsAvailable => _nation.Activity == null && _nation.Silos.Count < _nation.SiloCapacity;

        public ConstructCommand(IConstructionController constructionController,
                                IEntitiesStorage<ISuperpower> powersStorage,
                                INation nation)
        {
            _constructionController = constructionController.AssertNotNull();
            _nation                 = nation.AssertNotNull();

            _superpower = powersStorage.AssertNotNull().FirstOrDefault(s => s.StaticData.SuperpowerId == nation.Owner);

            _subscriptions = new CompositeDisposable();
            // Only positive levels raise the notification; a level of zero or less is filtered
            // out.
            _superpower.GetProperty<int>(nameof(ISuperpower.IRBMLevel))
                       .Where(l => l > 0).Subscribe(_ => NotifyCanExecuteChanged())
                       .AddTo(_subscriptions);
            _superpower.GetProperty<int>(nameof(ISuperpower.ICBMLevel))
                       .Where(l => l > 0).Subscribe(_ => NotifyCanExecuteChanged())
                       .AddTo(_subscriptions);
            nation.GetProperty<int>(nameof(INation.SiloCapacity))
                  .Subscribe(_ => NotifyCanExecuteChanged()).AddTo(_subscriptions);
        }

        public override bool CanExecute()
        {
            if (!IsAvailable)
                return false;

            return _superpower.Effects.Get<int>(RocketTypeToKey(Value)) > 0;
        }

        private readonly CompositeDisposable _subscriptions;
        public void Dispose() => _subscriptions?.Dispose();

        protected override void ExecuteImpl()
        {
            // Storing the activity makes IsAvailable false until the activity is cleared again.
            _nation.Activity = _constructionController.StartConstruction(_superpower, _nation, Value);
        }

        private static string RocketTypeToKey(Rockets.WeaponType type)
        {
            switch (type)
            {
                case Rockets.WeaponType.Cruise:
                    return "Cruise";
                case Rockets.WeaponType.IRBM:
                    return "IRBM";
                case Rockets.WeaponType.ICBM:
                    return "ICBM";
                default:
                    // Any weapon type other than the three listed throws instead of producing a
                    // key.
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Zenject builds commands through this, passing the nation at creation time and injecting
        /// the other dependencies.
        /// </summary>
        [UsedImplicitly]
        public sealed class Factory : PlaceholderFactory<INation, ConstructCommand>
        {
        }
    }
}
