/*
 * Builds and runs a player attack on a world point. The command's value is the target position,
 * and CanExecute both checks availability and picks the offensive rocket type, storing it in
 * SelectedOffenderData for ExecuteImpl to pass to the rockets controller. The nested Factory finds
 * the superpower that owns a nation before creating the command. Rocket counts for cruise, IRBM
 * and ICBM silos are watched so that listeners re-check CanExecute whenever they change, and
 * Dispose ends that watch. CanExecute must run before execution, because launching uses whatever
 * selection it last stored.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Storage;
using Evdarel.Globe;
using Evdarel.Nations;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Evdarel.Rockets
{
    [UsedImplicitly]
    public sealed class AttackCommand : Command<Vector3>, IAttackCommand
    {
        /// <summary>
        /// True only while the nation has no running activity and owns at least one silo; it does
        /// not check that any silo has a rocket ready, which ChooseBestTypeForAngle does.
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                if( _nation.Activity != null )
                    return false;

                return _nation.Silos.Count != 0;
            }
        }

        [UsedImplicitly]
        public class Factory:PlaceholderFactory<INation, ISuperpower, AttackCommand>
        {
            private readonly IEntitiesStorage<ISuperpower> _powersStorage;

            public Factory(IEntitiesStorage<ISuperpower> powersStorage)
            {
                _powersStorage = powersStorage.AssertNotNull();
            }

            public AttackCommand Create(INation nation)
            {
                // Matches the nation's Owner id against each superpower's static id; the container
                // supplies the remaining constructor dependencies through the placeholder Create
                // call.
                ISuperpower superpower = _powersStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == nation.Owner);

                return Create(nation, superpower);
            }
        }

        /// <summary>
        /// Set as a side effect of CanExecute; null when no ready rocket type can reach the current
        /// target.
        /// </summary>
        public OffenderData SelectedOffenderData { get; private set; }

        private readonly IOffendersRepository _offendersRepository;
        private readonly IOffensiveRocketsController _rocketsController;
        private readonly ISuperpower _superpower;
        private readonly INation _nation;
        private readonly IGlobeInfo _globe;
        private readonly IDisposable _subscription;
        /// <summary>
        /// Reused by every ChooseBestTypeForAngle call instead of allocating, and it collapses
        /// duplicate types when several silos hold the same rocket type.
        /// </summary>
        private readonly HashSet<WeaponType> _availableRockets;

        public AttackCommand( INation nation,
                              IOffensiveRocketsController rocketsController,
                              IOffendersRepository repository,
                              ISuperpower superpower,
                              IGlobeInfo globe )
        {
            _rocketsController = rocketsController.AssertNotNull();
            _nation            = nation.AssertNotNull();
            _offendersRepository = repository.AssertNotNull();
            _superpower          = superpower.AssertNotNull();
            _globe               = globe.AssertNotNull();

            _availableRockets = new HashSet<WeaponType>();

            _subscription = new UniRx.CompositeDisposable();

            NationSilos silos = nation.Silos;

            // Any change to cruise, IRBM or ICBM rocket counts raises NotifyCanExecuteChanged, so
            // bound listeners query CanExecute again; this stream is what Dispose releases.
            _subscription = silos.GetRockets( WeaponType.Cruise ).Changed
                                 .Merge( silos.GetRockets( WeaponType.IRBM ).Changed,
                                         silos.GetRockets( WeaponType.ICBM ).Changed )
                                 .Subscribe( _ => NotifyCanExecuteChanged() );
        }

        public override bool CanExecute()
        {
            if( !IsAvailable )
                return false;

            // Angle between the nation's country and the target point, which
            // ChooseBestTypeForAngle divides by 180 to get a fraction of the globe.
            float angle = _globe.GetAngleBetweenPoints( _nation.Country.Position, Value );
            SelectedOffenderData = ChooseBestTypeForAngle( angle );
            return SelectedOffenderData != null;
        }

        /// <summary>
        /// Uses SelectedOffenderData as stored by the last CanExecute, so that call must have been
        /// made with the same Value.
        /// </summary>
        protected override void ExecuteImpl() { _rocketsController.Launch( _superpower, _nation, Value, SelectedOffenderData ); }

        /// <summary>
        /// Returns the ready rocket type whose current-level maximum range is the smallest that
        /// still covers the angle. Example: an angle of 54 gives progress 0.3; a type reaching only
        /// 0.25 is skipped, types reaching 0.5 and 1.0 both qualify, and the 0.5 one is returned.
        /// </summary>
        private OffenderData ChooseBestTypeForAngle( float angle )
        {
            _availableRockets.Clear();

            Silo[] silos = _nation.Silos.SiloArray;

            for( int i = 0; i < silos.Length; i++ )
            {
                // Only silos with at least one ready rocket count; types that are not offenders
                // are filtered out below.
                if( silos[i].ReadyCount > 0 )
                    _availableRockets.Add( silos[i].Type );
            }

            float progress = angle / 180f;
            OffenderData minRangeRocket = null;
            int levelIndex = 0;

            foreach( WeaponType availableRocket in _availableRockets )
            {
                if( !_offendersRepository.IsOffender( availableRocket ) )
                {
                    continue;
                }

                OffenderData data = _offendersRepository.GetOffenderData( availableRocket );
                // The superpower's upgrade level for this rocket selects which MaxGlobeRange entry
                // applies.
                int currentLevelIndex = _superpower.GetRocketLevelIndex( data );

                // Both bounds are inclusive: progress equal to either limit is still in range.
                if( data.MinGlobeRange > progress || data.MaxGlobeRange[currentLevelIndex] < progress )
                {
                    continue;
                }

                if( minRangeRocket == null )
                {
                    minRangeRocket = data;
                    levelIndex     = currentLevelIndex;
                    continue;
                }

                // Strict comparison, so when two types have the same maximum range the one seen
                // first stays selected.
                if( data.MaxGlobeRange[currentLevelIndex] < minRangeRocket.MaxGlobeRange[levelIndex] )
                {
                    levelIndex     = currentLevelIndex;
                    minRangeRocket = data;
                }
            }

            // Null when nothing is ready or nothing covers the angle, which makes CanExecute
            // return false.
            return minRangeRocket;
        }

        public void Dispose() { _subscription?.Dispose(); }
    }
}
