/*
 * Action that starts deconstruction at a nation through the construction controller. All of its
 * scores are fixed at zero, so it never outranks an action with a positive Overall. Instances come
 * from a Zenject placeholder factory that takes the nation, while the container supplies the
 * controller.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Bots.Perception;
using Evdarel.Constructions;
using Evdarel.GameActions;
using Evdarel.Nations;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Bots.Actions
{
    [UsedImplicitly]
    public sealed class PossibleDeconstruction : IActionValuePerception
    {
        private readonly IConstructionController _constructionController;
        public int CompareTo(IValuePerception other)
        {
            return Overall.CompareTo(other.Overall);
        }

        public PossibleDeconstruction(INation origin, IConstructionController constructionController)
        {
            Origin = origin.AssertNotNull();
            _constructionController = constructionController.AssertNotNull();
        }

        /// <summary>
        /// With Overall at zero, CompareTo places this action above any candidate with a negative
        /// Overall and below any with a positive one.
        /// </summary>
        public float Overall => 0;
        public float Defense => 0;
        public float Offense => 0;
        public float Production => 0;
        public GameActionType Type => GameActionType.Deconstruct;
        public INation Origin { get; }

        public void Perform()
        {
            _constructionController.StartDeconstruction(Origin);
        }

        /// <summary>
        /// Factory.Create(nation) builds an instance; the container injects the construction
        /// controller.
        /// </summary>
        public class Factory : PlaceholderFactory<INation, PossibleDeconstruction>
        {
        }
    }
}
