/*
 * Splits IRBM rockets of level 1 or higher into several smaller child rockets partway through
 * their flight. It listens for offenders added to storage; for each qualifying IRBM it registers a
 * callback at the configured trigger point of the rocket's action. That callback launches the
 * configured number of children from the trajectory point at the trigger fraction, aims them at
 * destinations arranged in a ring around the original target, and then interrupts the parent
 * rocket's action. Dispose removes the storage subscription.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Storage;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Superweapons
{
    [UsedImplicitly]
    public sealed class IRBMController : IDisposable
    {
        private readonly IEntitiesStorage<IOffender> _offenderStorage;
        private readonly IActionCallbacksInput _actionCallbacks;
        private readonly OffensiveRocketLauncher _rocketLauncher;
        private readonly float _spread;
        private readonly float _triggerPoint;
        private readonly int _childCount;
        private readonly OffenderData _irbmChildData;

        /// <summary>
        /// IRBMs below this level fly normally and never split.
        /// </summary>
        private const int SPLIT_LEVEL_INDEX  = 1;

        public IRBMController(IEntitiesStorage<IOffender> offenderStorage,
                              IDataRepositoryReader dataReader,
                              IActionCallbacksInput actionCallbacks,
                              IOffendersRepository offendersRepository,
                              OffensiveRocketLauncher rocketLauncher)
        {
            _offenderStorage                   = offenderStorage.AssertNotNull();
            _actionCallbacks                   = actionCallbacks.AssertNotNull();
            _rocketLauncher                    = rocketLauncher.AssertNotNull();
            _irbmChildData                     = offendersRepository.GetOffenderData(WeaponType.IRBM_CHILD);
            // Child count, trigger fraction and spread angle are read once from the IRBMChildren
            // data section.
            _childCount                        = dataReader.Read(" IRBMChildren", "Count").GetInt();
            _triggerPoint                      = dataReader.Read(" IRBMChildren", "Trigger Point").GetFloat();
            _spread                            = dataReader.Read(" IRBMChildren", "Spread Degrees").GetFloat();
            _offenderStorage.Added            += ModifyIRBM;
        }

        public void Dispose()
        {
            _offenderStorage.Added -= ModifyIRBM;
        }

        private void ModifyIRBM(IOffender offender)
        {
            if (offender.OffenderData.Type != WeaponType.IRBM || offender.Level < SPLIT_LEVEL_INDEX) return;
            // The trigger point is passed as the fraction of the action at which the callback
            // fires, and the same fraction positions the children in SpawnSmallRockets.
            _actionCallbacks.AddCallback(offender.Action, _triggerPoint, () =>
                                                                                  {
                                                                                      SpawnSmallRockets(offender);
                                                                                      // Interrupting after launching the children stops
                                                                                      // the parent from flying on to its own destination.
                                                                                      offender.Action.Interrupt();
                                                                                  });
        }

        private void SpawnSmallRockets(IOffender offender)
        {
            Vector3 point = offender.Trajectory.Sample(_triggerPoint);
            // Children are spaced evenly round the target: with a count of 4, delta is 90 and the
            // angles are 0, 90, 180 and 270 degrees.
            float   delta = 360.0f / _childCount;

            for (int i = 0; i < _childCount; i++)
            {
                Vector3 destination = CalculateSpread(offender, i * delta);
                // Children belong to the parent's owner and use the IRBM_CHILD offender data.
                _rocketLauncher.LaunchAttack(point, destination, offender.OwnerId, _irbmChildData);
            }
        }

        /// <summary>
        /// Tilts the target by _spread degrees about the axis perpendicular to the plane through
        /// origin and destination, then turns the result by yAngle about the target's surface
        /// normal. The normalized destination serves as that normal, so positions are measured from
        /// the world origin. Quaternion.AngleAxis takes degrees.
        /// </summary>
        private Vector3 CalculateSpread(IOffender offender, float yAngle)
        {
            Vector3 destination          = offender.Destination;
            Vector3 surfaceNormal        = offender.Destination.normalized;
            Vector3 trajectoryNormal     = Vector3.Cross(surfaceNormal, offender.Origin.normalized);
            Vector3 trajectoryNormalized = trajectoryNormal.normalized;

            destination = Quaternion.AngleAxis(_spread, trajectoryNormalized) * destination;
            destination = Quaternion.AngleAxis(yAngle,  surfaceNormal)        * destination;
            return destination;
        }
    }
}
