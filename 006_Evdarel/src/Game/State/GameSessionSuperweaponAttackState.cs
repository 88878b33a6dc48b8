/*
 * Superweapon variant aimed at foreign targets. Use on the player's own nations is disallowed, and
 * a use that starts over an own nation fails at once. Otherwise the base prepares the superweapon
 * and returns the owning superpower, and a trajectory is drawn from that superpower's capital to
 * the pointed position. Attack input is checked with the shared attack-target test.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Storage;
using Evdarel.Nations;
using Evdarel.Easings;
using Evdarel.Game.Session;
using Evdarel.GlobeInput;
using Evdarel.Globe;
using Evdarel.Superpowers;
using Evdarel.Superweapons;
using Evdarel.Trajectories;
using JetBrains.Annotations;
using UnityEngine;
using Evdarel.Rockets;

namespace Evdarel.Game.State
{
    [UsedImplicitly]
    public sealed class GameSessionSuperweaponAttackState : GameSessionSuperweaponUseState
    {
        //REFERENCES:
        private readonly ITrajectorizationStrategy _trajectorizationStrategy;

        //CACHE:
        private Easing _easing;

        //CONSTRUCTOR:
        public GameSessionSuperweaponAttackState(IInput<AttackInputData, InputSignal> attackInput, IInput<UIOptionConstraint, string> uiInput, IInput<PositionConstraintData, InputSignal> tapInput, ISingletonStorage<IGameSession> gameSessionStorage, ISingletonStorage<Evdarel.Session.ISession> sessionStorage, IEntitiesStorage<ISuperpower> superpowersStorage, ISuperweaponRangeDrawer rangeDrawer, IDataRepositoryReader dataReader, INationsController nationsController, IGlobeInfo globe, IAttackIndicator indicator, ITrajectorizationStrategy trajectorizationStrategy, ITrajectoryRenderer trajectoryRendererCollection, SuperweaponControllerProvider superweaponControllerProvider) : base(attackInput, tapInput, uiInput, gameSessionStorage, sessionStorage, superpowersStorage, rangeDrawer, dataReader, nationsController, globe, indicator, trajectoryRendererCollection, superweaponControllerProvider)
        {
            _trajectorizationStrategy = trajectorizationStrategy.AssertNotNull();
            //cache:
            _easing = Easing.CreateEmpty();
        }


        //PROPERTIES:
        public override GameSessionStateType Type => GameSessionStateType.AttackSuperweaponPending;
        protected override bool AllowUsageOnOwnNations => false;


        //METHODS:
        protected override void SuperweaponStart(InputSignal signal)
        {
            // The nation found is discarded; only whether the pointer is over an owned nation
            // matters here.
            if (PointerOverOwnNation(signal.Object, out _))
            {
                OnSuperweaponUseFailed();
                return;
            }

            ISuperpower superpower = PrepareSuperweapon(signal);
            // The trajectory starts at the superpower's capital, not at any selected nation.
            _trajectorizationStrategy.GetTrajectory(superpower.Capital.Country.Position, signal.Position, ref _easing);
            TrajectoryRendererCollection.ShowTrajectory(_easing);
        }

        /// <summary>
        /// Accepts exactly the objects that IsValidAttackTarget accepts.
        /// </summary>
        protected override bool ValidateAttackInput(GameObject country)
        {
            return IsValidAttackTarget(country);
        }
    }
}
