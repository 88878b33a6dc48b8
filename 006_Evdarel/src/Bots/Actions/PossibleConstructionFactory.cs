/*
 * Scores building each available rocket type at one nation. For each type, a fresh imaginary copy
 * of the nation gains one ready rocket, and the bot re-values that copy. The change against the
 * current perception becomes the construction's scores, divided by the rocket's build time.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Bots.Perception;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Rockets.Data;
using JetBrains.Annotations;

namespace Evdarel.Bots.Actions
{
    [UsedImplicitly]
    public sealed class PossibleConstructionFactory
    {
        private readonly INationValuePerceptionFactory _perceptionFactory;
        private readonly IRocketsRepository _rocketsRepository;
        private readonly NationImaginaryState.Repository _nationImagesRepository;
        private readonly IActionValuePerception[] _empty = new IActionValuePerception[0];

        public PossibleConstructionFactory(INationValuePerceptionFactory perceptionFactory,
            IRocketsRepository rocketsRepository,
            NationImaginaryState.Repository nationsRepository)
        {
            _perceptionFactory = perceptionFactory.AssertNotNull();
            _rocketsRepository = rocketsRepository.AssertNotNull();
            _nationImagesRepository = nationsRepository.AssertNotNull();
        }

        public IEnumerable<IActionValuePerception> Create(IBot self, INation nation,
            INationValuePerception currentPerception,
            List<WeaponType> availableRockets)
        {
            var possibleConstructions = new List<IActionValuePerception>(availableRockets.Count);

            var nationImaginaryState = _nationImagesRepository.Create(nation);
            // A busy nation, or one whose silos are at capacity, offers no construction.
            if (nation.Activity != null || nationImaginaryState.Silos.Count == nationImaginaryState.SiloCapacity)
                return _empty;

            for (var i = 0; i < availableRockets.Count; i++)
            {
                var type = availableRockets[i];
                // Uses the first entry of the BuildTime array as the time cost.
                var requiredTime = _rocketsRepository.GetByType(type).BuildTime[0];
                // Each pass refreshes the shared imaginary state before adding one ready rocket, so
                // every type is scored independently of the others.
                var rocketImaginaryState = _nationImagesRepository.Create(nation);
                rocketImaginaryState.Silos.GetRockets(type).ModifyReadyCount(1);
                var imaginaryPerception =
                    _perceptionFactory.Create(self.SuperpowerId, rocketImaginaryState, self.Personality);
                // Gains are measured per unit of build time. For example, a defense gain of 6 with
                // build time 3 gives 2.
                var newConstruction = new PossibleConstruction(
                    (imaginaryPerception.Defense - currentPerception.Defense) / requiredTime,
                    (imaginaryPerception.Offense - currentPerception.Offense) / requiredTime,
                    (imaginaryPerception.Production - currentPerception.Production) / requiredTime,
                    rocketImaginaryState, type);
                possibleConstructions.Add(newConstruction);
            }

            return possibleConstructions;
        }
    }
}
