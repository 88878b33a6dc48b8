/*
 * Holds the state of one trident: owner, raw target, stage, current action, missiles left and a
 * shuffled shooting order. It also holds flight and elevation points derived from the target.
 * Stage, action and missile count are reactive properties registered as data streams, which the
 * presenter reads by property name. The injected constructor fills in the derived points, the
 * missile count, the random order and the named serialization entries. The plain constructor sets
 * none of these.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvevik.BlindUtilities.DataUtilities;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using Evdarel.Globe;
using Evdarel.Superpowers;
using Evdarel.Serialization;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.Trident
{
    [UsedImplicitly]
    public class TridentModel : SerializableModel<TridentModel>, ITrident
    {
        /// <summary>
        /// Reactive wrappers, so presenters see each change as it happens.
        /// </summary>
        private readonly SingleProperty<OrbitalWeaponStage> _stage;
        private readonly SingleModelProperty<IGameAction> _currentAction;
        private readonly SingleProperty<int> _missilesLeft;
        
        public ISuperpower Owner { get; private set; }
        public Vector3 Target { get; private set; }

        public OrbitalWeaponStage Stage
        {
            get => _stage.Value;
            set => _stage.Value = value;
        }

        public IGameAction CurrentAction
        {
            get => _currentAction.Value;
            set => _currentAction.Value = value;
        }
        
        public int MissilesLeft
        {
            get => _missilesLeft.Value;
            set => _missilesLeft.Value = value;
        }
        
        /// <summary>
        /// Stays empty when only the plain constructor runs; the injected constructor adds all six
        /// entries.
        /// </summary>
        protected sealed override List<PropertySerialization> SerializationStrategy { get; } = new();
        
        /// <summary>
        /// Leaves MissilesLeft at 0, ShootingOrder null and both elevated targets at zero.
        /// </summary>
        public TridentModel(int id,
                            ISuperpower owner,
                            Vector3 target,
                            IGameAction currentAction) : base(id)
        {
            Owner = owner;
            Target = target;
            _stage = new SingleProperty<OrbitalWeaponStage>();
            _currentAction = new SingleModelProperty<IGameAction>(currentAction);
            _missilesLeft = new SingleProperty<int>();
            // Runs after the three properties exist, so all of them are registered.
            RegisterDataStreams(this);
        }

        public Vector3 FlightTarget { get; private set; }
        public Vector3 ElevationTarget { get; private set; }
        /// <summary>
        /// A permutation of missile indices; the handler reads it from the end to pick each
        /// missile's site.
        /// </summary>
        public IList<int> ShootingOrder { get; set; }

        [Inject]
        public TridentModel(int id,
                            ISuperpower owner,
                            Vector3 target,
                            IGameAction action,
                            IGlobeInfo info,
                            IDataRepositoryReader reader,
                            SerializationUtility utility,
                            IPropertySerializationFactory<ISuperpower> superpowerSerialization,
                            IPropertySerializationFactory<IGameAction> gameActionSerialization) : this(id, owner, target, action)
        {
            AssignElevatedTargets(info, reader);
            int attacksCount = reader.Read(" Trident", "AttacksCount").GetInt();
            int decoysCount = reader.Read(" Trident", "DecoysCount").GetInt();
            // For example, 3 attacks and 2 decoys give 5 missiles and an order such as [3, 0, 4,
            // 1, 2] after shuffling.
            MissilesLeft = attacksCount + decoysCount;
            ShootingOrder = Enumerable.Range(0, MissilesLeft).ToList();
            ListUtils.ShuffleInPlace(ShootingOrder);
            SerializationStrategy.AddRange
            (
                new PropertySerialization[]
                {
                    superpowerSerialization.Create("Owner", 
                                                   () => Owner,
                                                   (s) => Owner = s),
                    new PropertySerialization("Target",
                                              () => utility.SerializeVector3(() => Target), 
                                              (c) =>
                                              {
                                                  // Restoring the target recomputes the flight and
                                                  // elevation points, so they always match the loaded
                                                  // target.
                                                  Target = c.ReadVector3();
                                                  AssignElevatedTargets(info, reader);
                                              }),
                    new PropertySerialization("Stage",
                                              () => BitConverter.GetBytes((int)Stage),
                                              (c) => Stage = (OrbitalWeaponStage)c.ReadInt()),
                    gameActionSerialization.Create("CurrentAction",
                                                   () => CurrentAction,
                                                   (c) => CurrentAction = c),
                    new PropertySerialization("MissilesLeft",
                                              () => BitConverter.GetBytes(MissilesLeft),
                                              (c) => MissilesLeft = c.ReadInt()),
                    new PropertySerialization("ShootingOrder",
                                              () => utility.SerializeIntArray(ShootingOrder),
                                              (c) => c.ReadIntArray(ShootingOrder))
                }
            );
        }

        private void AssignElevatedTargets(IGlobeInfo info, IDataRepositoryReader reader)
        {
            // Only the target's direction matters. With radius 100 and InitialAltitude 1.2,
            // FlightTarget lies 120 units from the centre along that direction. ElevationTarget is
            // computed the same way with FinalAltitude.
            FlightTarget = Target.normalized * info.Radius * reader.Read(" Trident", "InitialAltitude").GetFloat();
            ElevationTarget = Target.normalized * info.Radius * reader.Read(" Trident", "FinalAltitude").GetFloat();
        }
    }
}
