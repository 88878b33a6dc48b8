/*
 * Runs diplomacy between superpowers: it opens talks as timed Negotiate game actions, turns
 * finished talks into treaties, and dissolves or shrinks treaties when a power leaves, dies or
 * attacks an ally. Talks and treaties live in the shared IWorldDiplomacy singleton. A treaty is
 * never edited in place: it is disposed and, where members remain, replaced by a new one from the
 * treaty factory. Subscriptions made in the constructor to the superpower and offender storages
 * drive the death and treason checks, and Dispose removes them.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Evdarel.Bots;
using Evdarel.Game.Session;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using Evdarel.UiImplementation.Announcements;
using Evdarel.UiImplementation.Announcements.Announcers;
using UniRx;

namespace Evdarel.Diplomacy
{
	[JetBrains.Annotations.UsedImplicitly]
	public sealed class DiplomacyController : IDiplomacyController, IDisposable, IDiplomacyCheats
	{
		/// <summary>
		/// Only powers and offenders raised through the storages' Added events after this point are
		/// watched. The talks duration is read once and reused for every negotiation.
		/// </summary>
		public DiplomacyController(IModelFactory<ITreaty, IList<ISuperpower>> treatyFactory,
			IModelFactory<ITalks, ISuperpower, ISuperpower, IList<ISuperpower>, IGameAction> talksFactory,
			IModelFactory<IGameAction, int, float, GameActionType, IList<IGameAction>, bool> gameActionFactory,
			IEntitiesStorage<ITreaty> treatiesStorage, ISingletonStorage<IWorldDiplomacy> diplomacyStorage,
			IEntitiesStorage<ISuperpower> superpowersStorage,
			IEntitiesStorage<IOffender> offendersStorage, ISingletonStorage<Game.Session.IGameSession> session,
			IDataRepositoryReader reader, IAttacksEnRouteWatcher attacksEnRouteWatcher,
			IBotsStorage botsStorage, IAnnouncer<DiplomacyAnnouncementData> announcer)
		{
			_treatyFactory = treatyFactory.AssertNotNull();
			_talksFactory = talksFactory.AssertNotNull();
			_treatiesStorage = treatiesStorage.AssertNotNull();
			_gameActionFactory = gameActionFactory.AssertNotNull();
			_diplomacyStorage = diplomacyStorage.AssertNotNull();
			_superpowersStorage = superpowersStorage.AssertNotNull();
			_offendersStorage = offendersStorage.AssertNotNull();
			_sessionStorage = session.AssertNotNull();
			_attacksEnRouteWatcher = attacksEnRouteWatcher.AssertNotNull();
			_botsStorage = botsStorage.AssertNotNull();
			_announcer = announcer.AssertNotNull();
			_powerKillSubscriptions = new DictionaryDisposable<ISuperpower, IDisposable>();
			superpowersStorage.Added += ObservePowerDeath;
			_offendersStorage.Added += CheckForTreason;
			// This config value becomes the duration of every Negotiate action this controller
			// creates.
			_talksDuration = reader.Read(" Diplomacy", "TalksDuration").GetInt(0);
		}
		
		/// <summary>
		/// Returns the Negotiate action that drives the new talks, or null in three cases: the
		/// receiver is already in talks with a non-player asker, the two sides cannot form a viable
		/// treaty, or a bot involved refuses. Each side is expanded to its whole current treaty, so
		/// talks run bloc to bloc.
		/// </summary>
		public IGameAction StartTalks(ISuperpower askingPower, ISuperpower receivingPower)
		{
			// When the player asks, the receiver's existing talks are interrupted and the new ones
			// go ahead. When a bot asks, existing talks block the request.
			if (ArePowersInTalks(receivingPower))
				return null;

			var receivers = GetAllTreatyMembers(receivingPower);
			var petitioners = GetAllTreatyMembers(askingPower);

			if (!_diplomacyStorage.Value.IsTreatyViable(petitioners, receivers)) return null;

			//We only want to start talks if we have bots on the other side - otherwise it expects talks to be mediated by player
			if (BotHasNotAgreedToTalks())
				return null;

			var gameAction = _gameActionFactory.Create(askingPower.StaticData.SuperpowerId, _talksDuration,
				GameActionType.Negotiate, new List<IGameAction>(), false);

			// Both lists are fresh copies from GetAllTreatyMembers, so merging them leaves the
			// existing treaties untouched. The merged list becomes the participants of the talks.
			receivers.AddRange(petitioners);

			var talks = _talksFactory.Create(askingPower, receivingPower, receivers, gameAction);
			
			// Completion forges the treaty, while cancellation only discards the talks.
			gameAction.WhenType(GameActionType.Negotiate).SubscribeToStateCompleted(_ => OnTalksCompleted(talks));
			gameAction.WhenType(GameActionType.Negotiate).SubscribeToState(GameActionState.Cancelled, _ => OnTalksAborted(talks));
			_diplomacyStorage.Value.TalksInProgress.Add(talks);

			return gameAction;

			// Every pair across the two sides must consent both ways. For receivers [B, C] and
			// petitioners [A], bots B and C must each agree to A, and if A is a bot it must agree
			// to B and to C. A receiver without a bot aborts at once, because a player would have
			// to approve.
			bool BotHasNotAgreedToTalks()
			{
				for (int i = 0; i < receivers.Count; i++)
				{
					var participant = receivers[i];
					var bot = _botsStorage.GetBotBySuperpowerId(participant.StaticData.SuperpowerId);
					if (bot == null) //If a player is inside the treaty eg. triggers Approval for change
					{
						return true;
					}
					for (var j = 0; j < petitioners.Count; j++)
					{
						var petitioner = petitioners[j];
						if (!bot.WouldAgreeToTreaty(petitioner))
						{
							return true;
						}

						var petitionerBot = _botsStorage.GetBotBySuperpowerId(petitioner.StaticData.SuperpowerId);
						if (petitionerBot == null) continue;
						if (!petitionerBot.WouldAgreeToTreaty(participant)) return true;
					}
				}

				return false;
			}

			bool ArePowersInTalks(ISuperpower powerToCheck)
			{
				var currentTalks = _diplomacyStorage.Value.GetPowersTalks(powerToCheck);
				if (currentTalks == null) return false;
				// This compares against askingPower captured from StartTalks, not against the
				// power passed in.
				if (_sessionStorage.Value.GetPlayerSuperpowerId() == askingPower.StaticData.SuperpowerId)
					currentTalks.Progress.Interrupt();
				else
				{
					return true;
				}

				return false;
			}
		}

		public void LeaveTalks(ISuperpower leaver)
		{
			_diplomacyStorage.Value.GetPowersTalks(leaver)?.Progress.Interrupt();
		}

		/// <summary>
		/// A treaty of three or more is replaced by a new one without the leaver, so A, B, C
		/// becomes B, C. A two-power treaty is dissolved outright, which leaves the other power
		/// alone. Nothing happens when the power has no treaty.
		/// </summary>
		public void LeaveTreaty(ISuperpower leaver)
		{
			var treaty = _diplomacyStorage.Value.GetPowersTreaty(leaver);
			if (treaty == null) return;
			if (treaty.ParticipatingPowers.Count > 2)
			{
				var participants = treaty.ParticipatingPowers;
				_diplomacyStorage.Value.Treaties.Remove(treaty);
				treaty.Dispose();
				participants.Remove(leaver);
				_diplomacyStorage.Value.Treaties.Add(_treatyFactory.Create(participants));
			}
			else
			{
				_diplomacyStorage.Value.Treaties.Remove(treaty);
				treaty.Dispose();
			}

			// Only the player's own departure is announced.
			if (leaver.StaticData.SuperpowerId == _sessionStorage.Value.GetPlayerSuperpowerId())
			{
				_announcer.PostAnnouncement(
					new DiplomacyAnnouncementData(TalksResult.Cancelled, leaver.StaticData.SuperpowerId));
			}
		}
		
		/// <summary>
		/// Each participant first leaves its current treaty so that no power ends up in two
		/// treaties. After that, all participants join one new treaty.
		/// </summary>
		private void OnTalksCompleted(ITalks talks)
		{
			_diplomacyStorage.Value.TalksInProgress.Remove(talks);
			for (int i = 0; i < talks.ParticipatingSuperpowers.Count; i++)
			{
				LeaveTreaty(talks.ParticipatingSuperpowers[i]);
			}

			_diplomacyStorage.Value.TalksInProgress.Remove(talks);
			_diplomacyStorage.Value.Treaties.Add(_treatyFactory.Create(talks.ParticipatingSuperpowers));
		}

		private void OnTalksAborted(ITalks talks)
		{
			_diplomacyStorage.Value.TalksInProgress.Remove(talks);
			talks.Dispose();
		}

		/// <summary>
		/// When a power launches an offender, it is expelled from its treaty if any nation of
		/// another member is under attack by it. The attack is judged with the attacks-en-route
		/// watcher.
		/// </summary>
		private void CheckForTreason(IOffender offender)
		{
			ISuperpower superpower = 
				_superpowersStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == offender.OwnerId);

			var treaty = _diplomacyStorage.Value.GetPowersTreaty(superpower);
			if (treaty == null) return;

			bool charactersTargeted = false;
			foreach (var power in treaty.ParticipatingPowers)
			{
				if (power == superpower)
					continue;

				foreach (var character in power.Nations)
				{
					if (!character.IsNationAttackedByPower(superpower, _attacksEnRouteWatcher)) continue;
					charactersTargeted = true;
					break;
				}

				if (charactersTargeted)
					break;
			}

			if (charactersTargeted)
				LeaveTreaty(superpower);
		}

		/// <summary>
		/// Keeps one death subscription per power, keyed by the power. Once IsAlive turns false,
		/// the power drops out of its treaty and its talks.
		/// </summary>
		private void ObservePowerDeath(ISuperpower power)
		{
			_powerKillSubscriptions[power] = power.GetProperty<bool>("IsAlive").Where(a => !a)
				.Subscribe(_ => RemovePowerFromCurrentAffairs(power));
		}

		private void RemovePowerFromCurrentAffairs(ISuperpower power)
		{
			LeaveTreaty(power);
			LeaveTalks(power);
		}

		/// <summary>
		/// Returns a fresh list, either a copy of the member's treaty or just the member, so
		/// callers may change it freely.
		/// </summary>
		private List<ISuperpower> GetAllTreatyMembers(ISuperpower member)
		{
			var currentTreaty = _treatiesStorage.FirstOrDefault(t => t.ParticipatingPowers.Contains(member));
			if (currentTreaty != null) return new List<ISuperpower>(currentTreaty.ParticipatingPowers);
			
			var participants = new List<ISuperpower>();
			participants.Add(member);
			return participants;
		}

		/// <summary>
		/// Unhooks both storage events and disposes all death subscriptions.
		/// </summary>
		public void Dispose()
		{
			_offendersStorage.Added -= CheckForTreason;
			_superpowersStorage.Added -= ObservePowerDeath;
			_powerKillSubscriptions.Dispose();
		}
		
		/// <summary>
		/// Cheat path that skips talks and consent. It follows the same leave-then-create order as
		/// completed talks.
		/// </summary>
		public void ForgeTreaty(IList<ISuperpower> powers)
		{
			for (var i = 0; i < powers.Count; i++)
			{
				LeaveTreaty(powers[i]);
			}

			_diplomacyStorage.Value.Treaties.Add(_treatyFactory.Create(powers));
		}

		private readonly IEntitiesStorage<IOffender> _offendersStorage;
		private readonly ISingletonStorage<Game.Session.IGameSession> _sessionStorage;
		private readonly IEntitiesStorage<ISuperpower> _superpowersStorage;
		private readonly IEntitiesStorage<ITreaty> _treatiesStorage;
		private readonly ISingletonStorage<IWorldDiplomacy> _diplomacyStorage;
		private readonly IAttacksEnRouteWatcher _attacksEnRouteWatcher;
		private readonly IBotsStorage _botsStorage;
		private readonly IAnnouncer<DiplomacyAnnouncementData> _announcer;

		private readonly IModelFactory<IGameAction, int, float, GameActionType, IList<IGameAction>, bool>
			_gameActionFactory;

		private readonly IModelFactory<ITalks, ISuperpower, ISuperpower, IList<ISuperpower>, IGameAction>
			_talksFactory;

		private readonly IModelFactory<ITreaty, IList<ISuperpower>> _treatyFactory;
		/// <summary>
		/// Holds the death subscriptions per power, which are disposed together in Dispose.
		/// </summary>
		private readonly DictionaryDisposable<ISuperpower, IDisposable> _powerKillSubscriptions;
		private readonly int _talksDuration;
	}
}
