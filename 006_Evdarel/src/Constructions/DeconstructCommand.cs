/*
 * For a nation that is idle and has at least one ready rocket, starts a deconstruction through the
 * construction controller and stores the returned action as the nation's activity. It re-raises
 * its can-execute change whenever the nation's silos change or its Activity property emits.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Evdarel.GameActions;
using Evdarel.Nations;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Evdarel.Constructions
{
    /// <summary>
    /// Starts dismantling a ready rocket of an idle nation.
    /// </summary>
    [UsedImplicitly]
    public sealed class DeconstructCommand : Command
    {
        private readonly IConstructionController _constructionController;
        private readonly INation _nation;

        public DeconstructCommand(IConstructionController constructionController, INation nation)
        {
            _constructionController = constructionController.AssertNotNull();
            _nation = nation.AssertNotNull();
            // Both streams end with the nation (its silos complete, its properties go with it).
            _nation.Silos.Changed.Subscribe(_ => NotifyCanExecuteChanged());
            _nation.GetProperty<IGameAction>(nameof(INation.Activity)).Subscribe(_ => NotifyCanExecuteChanged());
        }

        /// <summary>
        /// Example: with Activity null and two ready silos this is true; any running activity, or
        /// zero ready silos, makes it false.
        /// </summary>
        public override bool CanExecute() => _nation.Activity == null && _nation.Silos.Ready > 0;

        protected override void ExecuteImpl()
        {
            // Once this is assigned, Activity is non-null, so CanExecute stays false until the
            // activity is cleared.
            _nation.Activity = _constructionController.StartDeconstruction(_nation);
        }

        [UsedImplicitly]
        public sealed class Factory : PlaceholderFactory<INation, DeconstructCommand>
        {
        }
    }
}
