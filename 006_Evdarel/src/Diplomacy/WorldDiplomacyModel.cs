/*
 * Keeps the world's treaties and the talks in progress, and decides whether two groups of powers
 * may form a treaty. The member cap and the nation-difference limit are read once from the data
 * repository in the injected constructor. Only Treaties is added to the serialization strategy.
 * The lookup helpers return the first treaty or talks containing a given power, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvevik.DataManagement;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Model;
using Evdarel.Bots.Grudges;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Rockets.Offenders;
using Evdarel.Serialization;
using Evdarel.Superpowers;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Diplomacy {
	/// <summary>
	/// holds the data about the diplomatic treaties and how they affect battlefield
	/// </summary>
	[UsedImplicitly]
	public class WorldDiplomacyModel : SerializableModel<WorldDiplomacyModel>, IWorldDiplomacy {
		public IList<ITreaty> Treaties {
			get => _treaties.Collection;
			// Assigning replaces the whole property object instead of editing the old collection.
			set => _treaties = new ModelCollectionProperty<ITreaty>(_treaties.Collection, value);
		}

		public IList<ITalks> TalksInProgress {
			get => _talksInProgress.Collection;
			set => _talksInProgress = new ModelCollectionProperty<ITalks>(_talksInProgress.Collection, value);
		}
		
		private ModelCollectionProperty<ITreaty> _treaties;
		private ModelCollectionProperty<ITalks> _talksInProgress;

		private readonly IAttacksEnRouteWatcher _attacksEnRouteWatcher;
		private readonly int _maxTreatyMembers; // how many powers can participat in a treaty at once
		private readonly int _maxNationDifference; // how much more nations can power have to be able to form a treaty
		protected sealed override List<PropertySerialization> SerializationStrategy { get; } = new();

		/// <summary>
		/// This constructor leaves the watcher null and both limits at 0, so IsTreatyViable rejects
		/// any non-empty set of members on capacity.
		/// </summary>
		public WorldDiplomacyModel(int id) : base(id) {
			_treaties = new ModelCollectionProperty<ITreaty>();
			_talksInProgress = new ModelCollectionProperty<ITalks>();

			this.RegisterDataStreams();
		}

		[Inject]
		public WorldDiplomacyModel(int id, IAttacksEnRouteWatcher attacksEnRouteWatcher, IDataRepositoryReader reader, IPropertySerializationFactory<ITreaty> treatyPropSerializationFactory) : this(id) {
			_attacksEnRouteWatcher = BlindAssertions.AssertNotNull(attacksEnRouteWatcher);
			this._maxTreatyMembers = reader.Read(" Diplomacy", "MaxTreatyMembers").GetInt();
			this._maxNationDifference = reader.Read(" Diplomacy", "MaxNationDifference").GetInt();
			
			SerializationStrategy.Add(treatyPropSerializationFactory.Create($"{nameof(Treaties)}", Treaties));
		}

		/// <summary>
		/// returns true if these members can form a treaty
		/// </summary>
		public bool IsTreatyViable(IList<ISuperpower> petitioningMembers, IList<ISuperpower> receivingMembers) {
			// Asks each of powerB's nations whether powerA attacks it, passing the watcher along;
			// it logs and stops at the first hit.
			bool IsPowerAttackingOther(ISuperpower powerA, ISuperpower powerB) {
				for (int i = 0; i < powerB.Nations.Count; i++) {
					if(powerB.Nations[i].IsNationAttackedByPower(powerA, _attacksEnRouteWatcher)){
						LogTalkFailureReason(powerA.StaticData.Name + " attacking " + powerB.StaticData.Name);
						return true;
					}
				}

				return false;
			}
			
			var collectedMembers = new List<ISuperpower>(receivingMembers);
			collectedMembers.AddRange(petitioningMembers);
			// Distinct uses the powers' own equality, so a power that appears in both lists, or
			// twice in one, rejects the treaty.
			if(collectedMembers.Distinct().Count() != collectedMembers.Count) {
				LogTalkFailureReason("member duplication");
				return false;
			}
			
			// Both sides are counted together: with a cap of 3, two receivers plus two petitioners
			// make 4 and are rejected.
			if(collectedMembers.Count > _maxTreatyMembers) {
				LogTalkFailureReason("treaty capacity reached");
				return false;
			}
			
			for (int i = 0; i < receivingMembers.Count; i++) {
				var commonMember = receivingMembers[i];

				// Only receiving members must be alive; petitioners are not checked for this.
				if(!commonMember.IsAlive) {
					LogTalkFailureReason($"{commonMember.StaticData.Name} is dead. Can't make peace talks");
					return false;
				}
				
				// Only the receiver's highest grudge matters. A null grudge gives a null
				// OpponentId, which matches no id.
				var grudge = commonMember.Grudges.PickHighest();

				for (int j = 0; j < petitioningMembers.Count; j++) {
					var playerMember = petitioningMembers[j];
					
					if(playerMember.StaticData.SuperpowerId == grudge?.OpponentId) {
						LogTalkFailureReason($"{commonMember.StaticData.Name} grudge toward {playerMember.StaticData.Name}");
						return false;
					}

					// Example: with a difference of 2 and a receiver holding 6 nations, a
					// petitioner with 3 fails (3 + 2 < 6) and one with 4 passes. A petitioner
					// larger than the receiver never fails this check.
					if(playerMember.Nations.Count + _maxNationDifference < commonMember.Nations.Count) {
						LogTalkFailureReason($"{playerMember.StaticData.Name} too small for {commonMember.StaticData.Name}");
						return false;
					}

					// Attacks in either direction block the treaty; the second direction is
					// checked only if the first finds no attack.
					if(IsPowerAttackingOther(playerMember, commonMember) || IsPowerAttackingOther(commonMember, playerMember)) {
						return false;
					}
				}
			}
			
			// An empty receiving list skips every per-pair check, leaving only the duplication and
			// capacity tests.
			return true;
		}

		/// <summary>
		/// If a power were in several treaties, the earliest one in Treaties would be returned.
		/// </summary>
		public ITreaty GetPowersTreaty(ISuperpower power) {
			for (int i = 0; i < Treaties.Count; i++) {
				var treaty = Treaties[i];
				if(treaty.ParticipatingPowers.Contains(power)){
					return treaty;
				}
			}

			return null;
		}
		/// <summary>
		/// Matches on ParticipatingSuperpowers, not only on initiator and receiver.
		/// </summary>
		public ITalks GetPowersTalks(ISuperpower power) {
			for (int i = 0; i < TalksInProgress.Count; i++) {
				var talks = TalksInProgress[i];
				if(talks.ParticipatingSuperpowers.Contains(power)) {
					return talks;
				}
			}

			return null;
		}

		/// <summary>
		/// Failure reasons go only to the debug log; callers see just false.
		/// </summary>
		private static void LogTalkFailureReason(string reason) {
			BlindLog.Debug($"Treaty impossible due to {reason}");
		}
	}
}
