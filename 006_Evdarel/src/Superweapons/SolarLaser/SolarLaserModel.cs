/*
 * Holds the state of one solar laser strike (owner, surface target, flight endpoints, stage and
 * current game action) and lists how each piece is written and read back. The short constructor
 * only sets owner and target, creates the stage and action property wrappers and registers data
 * streams. The injected constructor runs it first, then sets the stage to Setup, reads altitude
 * and attack length from data and fills the serialization list. TargetAltitude and AttackLength
 * are not in that list, so they come from data on each construction rather than from saved state.
 */
using System;
using System.Collections.Generic;
using Evdarel.GameActions;
using Evdarel.Serialization;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Model;
using Evdarel.Globe;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.SolarLaser
{
	[UsedImplicitly]
	public class SolarLaserModel : SerializableModel<SolarLaserModel>, ISolarLaser
	{
		public ISuperpower Owner { get; private set; }
		public Vector3 Target      { get; private set; }

		public Vector3 StartPosition { get; set; }

		public Vector3 FlightTarget { get; set; }
		
		public float TargetAltitude { get; }
		
		public float AttackLength { get; }
		
		readonly SingleProperty<OrbitalWeaponStage> _stage;
		readonly SingleModelProperty<IGameAction>   _currentAction;
		public OrbitalWeaponStage Stage
		{
			get => _stage.Value;
			set => _stage.Value = value;
		}
		
		public IGameAction        CurrentAction
		{
			get => _currentAction.Value;
			set => _currentAction.Value = value;
		}

		public SolarLaserModel(int id, ISuperpower owner, Vector3 target) : base(id)
		{
			Owner = owner;
			Target  = target;
			_stage         = new SingleProperty<OrbitalWeaponStage>();
			_currentAction = new SingleModelProperty<IGameAction>();

			RegisterDataStreams(this);
		}
		
		[Inject]
		public SolarLaserModel(int id, ISuperpower owner, Vector3 target,
			IPropertySerializationFactory<IGameAction> actionSerialization,
			IPropertySerializationFactory<ISuperpower> superpowerSerialization,
			SerializationUtility utility,
			IDataRepositoryReader dataReader,
			IGlobeInfo globeInfo) : this(id, owner, target)
		{
			// Safe to set only here, after the chained constructor created _stage; the setter
			// writes through that wrapper and would hit null earlier.
			Stage = OrbitalWeaponStage.Setup;

			// Altitude is the globe radius scaled by the configured factor, e.g. radius 100 and
			// factor 1.5 give 150.
			TargetAltitude = globeInfo.Radius * dataReader.Read(" SolarLaser", "TargetAltitude").GetFloat();

			// Kept as read, in degrees, with no conversion to radians.
			AttackLength = dataReader.Read(" SolarLaser", "AttackLengthDegrees").GetFloat();

			// Stage is written as the bytes of its int value and read back with ReadInt, so enum
			// values must keep their numbers for saved data to load.
			SerializationStrategy.AddRange(new[]
			{
				superpowerSerialization.Create(nameof(Owner), () => Owner, o => Owner = o),
				new PropertySerialization(nameof(Target), () => utility.SerializeVector3(() => Target), c => Target = c.ReadVector3()),
				new PropertySerialization(nameof(StartPosition), () => utility.SerializeVector3(() => StartPosition), c => StartPosition = c.ReadVector3()),
				new PropertySerialization(nameof(FlightTarget), () => utility.SerializeVector3(() => FlightTarget), c => FlightTarget = c.ReadVector3()),

				new PropertySerialization(nameof(Stage), () => BitConverter.GetBytes((int) Stage),
					c => Stage = (OrbitalWeaponStage) c.ReadInt()),
				actionSerialization.Create(nameof(CurrentAction), () => CurrentAction, a => CurrentAction = a),
			});
		}

		/// <summary>
		/// The initializer runs before either constructor body, so the list already exists when the
		/// injected constructor appends to it.
		/// </summary>
		protected sealed override List<PropertySerialization> SerializationStrategy { get; } = new List<PropertySerialization>();
	}
}
