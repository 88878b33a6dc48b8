/*
 * Decides whether a bot should open talks with another superpower. Create returns null at once if
 * the bot's superpower already has talks or a treaty. Otherwise it walks the bot's perceived
 * enemies, skipping itself, the human player's superpower and any power already in talks. A power
 * in a treaty is approached only if the player is not a signatory and every member's bot would
 * agree; a power with no treaty needs its own bot to agree. The first candidate group that forms a
 * viable treaty with the bot's superpower yields a PossibleNegotiations; otherwise the result is
 * null, so callers must handle null.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Diplomacy;
using Evdarel.Nations;
using Evdarel.Session;
using Evdarel.Superpowers;
using Evdarel.Bots.Perception;
using JetBrains.Annotations;

namespace Evdarel.Bots.Actions {
	[UsedImplicitly]
	public sealed class PossibleNegotiationsFactory {
		private readonly ISingletonStorage<ISession> _session;
		private readonly List<ISuperpower> _diplomacyPowersCache;
		private readonly ISingletonStorage<IWorldDiplomacy> _diplomacy;
		private readonly IEntitiesStorage<ISuperpower> _powers;

		public PossibleNegotiationsFactory(IEntitiesStorage<ISuperpower> powers, ISingletonStorage<IWorldDiplomacy> diplomacy, ISingletonStorage<ISession> session) {
			_diplomacy = diplomacy.AssertNotNull();
			_powers = powers.AssertNotNull();
			_session = session.AssertNotNull();
			_diplomacyPowersCache = new List<ISuperpower>();
		}

		public IActionValuePerception Create(IBot self, List<IBot> others) {
			if (_diplomacy.Value.GetPowersTalks(self.Superpower) != null) {
				return null;
			}

			if (_diplomacy.Value.GetPowersTreaty(self.Superpower) != null) {
				return null;
			}

			int playerPowerId = _session.Value.GameSessionDescription.SelectedSuperpower;
			// The player's superpower is looked up so that treaties the player has signed can be
			// excluded below.
			ISuperpower player = _powers.FirstOrDefault(s => s.StaticData.SuperpowerId == playerPowerId);

			for (int i = 0; i < self.EnemiesPerception.Count; i++) {
				SuperpowerStrengthPerception perception = self.EnemiesPerception[i];
				if (perception.SuperpowerId == self.SuperpowerId || perception.SuperpowerId == playerPowerId)
					continue;
				ISuperpower target = _powers.FirstOrDefault(s => s.StaticData.SuperpowerId == perception.SuperpowerId);
				if (_diplomacy.Value.GetPowersTalks(target) != null) {
					continue;
				}

				ITreaty existingTreaty = _diplomacy.Value.GetPowersTreaty(target);
				// The cache is shared across candidates and cleared for each one, so it holds only
				// the current candidate's group.
				_diplomacyPowersCache.Clear();

				List<ISuperpower> participants;
				if (existingTreaty != null) {
					// skip if already signatory
					if (existingTreaty.ParticipatingPowers.Contains(player))
						continue;

					// Starts true and is ANDed over the members; once one member refuses, &&
					// short-circuits and no later member is asked.
					bool wouldRespondPositively = true;
					for (int j = 0; j < existingTreaty.ParticipatingPowers.Count; j++) {
						wouldRespondPositively = wouldRespondPositively && WouldRespondPositively(existingTreaty.ParticipatingPowers[j]);
					}

					if (!wouldRespondPositively) {
						continue;
					}

					_diplomacyPowersCache.AddRange(existingTreaty.ParticipatingPowers);
				}
				else {
					if (WouldRespondPositively(target)) {
						_diplomacyPowersCache.Add(target);
					} else
						continue;
				}

				// The proposing side is only the bot's own superpower, and it is checked against
				// the candidate group held in the cache.
				participants = new List<ISuperpower>() { self.Superpower };

				if (_diplomacy.Value.IsTreatyViable(participants, _diplomacyPowersCache))
					return new PossibleNegotiations(self.Superpower.NegotiateCommand, perception.SuperpowerId);
			}

			return null;

			bool WouldRespondPositively(ISuperpower power) {
				// A power with no matching bot counts as refusing, because the null result falls
				// back to false.
				return others.PickBotBySuperpowerId(power.StaticData.SuperpowerId)?.WouldAgreeToTreaty(self.Superpower) ?? false;
			}
		}

		public bool IsNegotiating(IBot self) {
			return _diplomacy.Value.GetPowersTalks(self.Superpower) != null;
		}
	}
}
