/*
 * Command that triggers a scan once the superpower's "TacticalHighlight" effect is set. Until then
 * it listens to the effects blackboard. The first modification that finds the effect true marks
 * the command available, raises the can-execute notification and unsubscribes, so availability
 * stays true afterwards. Executing hands this superpower's id to the scan service, which acts only
 * for the local player.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Evdarel.Application;
using Evdarel.GameActions;
using Evdarel.Research.Effects;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Ability
{
    [UsedImplicitly]
    public sealed class ScanCommand : Command<GlobeActionPayload>, IGlobeActionCommand
    {
        [UsedImplicitly]
        public class Factory : PlaceholderFactory<ISuperpower, ScanCommand>
        {
        }

        public bool IsAvailable { get; private set; }

        public ScanCommand(ISuperpower power, ScanAbilityService scanService)
        {
            _superpower = power.AssertNotNull(nameof(power));
            _scanService = scanService.AssertNotNull(nameof(scanService));
            IsAvailable = _superpower.Effects.Get<bool>("TacticalHighlight");
            // Already available at creation, so no subscription and no notification are needed.
            if (!IsAvailable)
            {
                _superpower.Effects.ValueModified += OnBlackboardModified;
            }
        }
        
        private void OnBlackboardModified(EffectsBlackboard blackboard)
        {
            IsAvailable = _superpower.Effects.Get<bool>("TacticalHighlight");
            if (!IsAvailable)
            {
                return;
            }
            NotifyCanExecuteChanged();
            _superpower.Effects.ValueModified -= OnBlackboardModified;
        }

        public override bool CanExecute()
        {
            return IsAvailable;
        }

        protected override void ExecuteImpl()
        {
            _scanService.Execute(_superpower.StaticData.SuperpowerId);
        }

        public void Dispose()
        {
            // Also covers the case where availability came early; removing a handler that is not
            // attached leaves the event unchanged.
            _superpower.Effects.ValueModified -= OnBlackboardModified;
        }

        void IGlobeActionCommand.NotifyCanExecuteChanged()
        {
            NotifyCanExecuteChanged();
        }

        private readonly ISuperpower _superpower;
        private readonly ScanAbilityService _scanService;
    }
}
