/*
 * Adapts a superweapon controller to a command that takes a target position. CanExecute asks the
 * controller whether the superpower may fire at the command's Value, and execution uses the weapon
 * there. The controller is notified only when Use returns a non-null action.
 */
using Ralvevik.MVRP.Command;
using Evdarel.Superpowers;
using Evdarel.Superweapons;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Bots.Superweapons
{
    [UsedImplicitly]
    public sealed class SuperweaponUseCommand : Command<Vector3>
    {
        private readonly ISuperpower _superpower;
        private readonly ISuperweaponController _controller;

        public override bool CanExecute() => _controller.IsAvailable(_superpower, Value);

        protected override void ExecuteImpl()
        {
            var action = _controller.Use(_superpower, Value);

            if (action != null)
            {
                _controller.NotifyUsed(action);
            }
        }

        public SuperweaponUseCommand(ISuperweaponController controller, ISuperpower superpower)
        {
            _superpower = superpower;
            _controller = controller;
        }
    }
}
