/*
 * Turns one Iron Dome shot into a defense request. The payload carries the shot origin, the
 * offender targeted and the superpower firing. CanExecute requires a target. ExecuteImpl hands the
 * superpower id, the origin and a DefenseInfo to DefenseService, pairing the target with defender
 * data for the IronDome_CHILD weapon type. That defender data is looked up once in the
 * constructor. IronDomeShootPayload is an immutable struct that carries these three values.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Command;
using Evdarel.Rockets;
using Evdarel.Rockets.Defenders;
using Evdarel.Rockets.Offenders;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.IronDome
{
    [UsedImplicitly]
    public sealed class IronDomeShootCommand : Command<IronDomeShootPayload>
    {
        [UsedImplicitly]
        public class Factory : PlaceholderFactory<IronDomeShootCommand>
        {
        }

        private readonly DefenderData _defender;
        private readonly DefenseService _defenseService;

        public IronDomeShootCommand(DefenseService defenseService, IDefendersRepository repository)
        {
            _defenseService = defenseService.AssertNotNull();
            // Fetched once per command and reused for every shot that command makes.
            _defender = repository.GetDefenderData(WeaponType.IronDome_CHILD);
        }

        public override bool CanExecute()
        {
            // Value is the current payload; a payload with no target returns false.
            return Value.Target != null;
        }

        protected override void ExecuteImpl()
        {
            _defenseService.Defend(Value.SuperpowerId, Value.Origin, new DefenseService.DefenseInfo
            {
                Defender = _defender,
                Target = Value.Target
            });
        }
    }

    /// <summary>
    /// All fields are readonly and set only by the constructor, so a payload cannot change after it
    /// is created.
    /// </summary>
    public readonly struct IronDomeShootPayload
    {
        public readonly Vector3 Origin;
        public readonly IOffender Target;
        public readonly int SuperpowerId;

        public IronDomeShootPayload(Vector3 origin, IOffender target, int superpowerId)
        {
            Origin = origin;
            Target = target;
            SuperpowerId = superpowerId;
        }
    }
}
