/*
 * Tracks how much damage one opponent has aimed at a superpower's nations. Two totals are kept.
 * DamageLaunched grows when one of the opponent's offenders is added to the offender storage.
 * DamageDealt grows through OnRocketHit, which is called from outside. Both totals are serialized
 * along with Self and OpponentId. PickHighest ranks grudges by the sum of the two totals.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;
using System.Collections.Generic;
using UnityEngine;
using System;
using Zenject;

namespace Evdarel.Bots.Grudges
{
	[UsedImplicitly]
	public class GrudgeModel : SerializableModel<GrudgeModel>, IGrudge
	{
		private readonly IEntitiesStorage<IOffender> _attacksStorage;

		protected sealed override List<PropertySerialization> SerializationStrategy { get; } = new List<PropertySerialization>();

		public GrudgeModel(int id, ISuperpower self, int opponentId) : base(id)
		{
			Self = self;
			OpponentId = opponentId;
			RegisterDataStreams(this);
		}

		public ISuperpower Self { get; private set; }

		public int OpponentId { get; private set; }

		public float DamageLaunched { get; private set; }

		public float DamageDealt { get; private set; }

		[Inject]
		public GrudgeModel(int id, ISuperpower self, int opponentId, IEntitiesStorage<IOffender> attacksStorage, Superpowers.SuperpowersPropertySerializationFactory powersPropSerializationFactory) : this(id, self, opponentId)
		{
			Self = self;
			OpponentId = opponentId;
			_attacksStorage = attacksStorage.AssertNotNull();
			_attacksStorage.Added += OnAttackLaunched;
			this.Disposing += OnDisposing;

			// Each entry pairs a property name with a getter that produces bytes and a reader that
			// restores the value. Self goes through the superpower serialization factory, while
			// the numbers use BitConverter's 4-byte forms.
			SerializationStrategy.AddRange(new[]
			{
				powersPropSerializationFactory.Create(nameof(Self), () => Self, s => Self = s),
				new PropertySerialization(nameof(OpponentId),() => BitConverter.GetBytes(OpponentId), c => OpponentId = c.ReadInt()),
				new PropertySerialization(nameof(DamageLaunched),() => BitConverter.GetBytes(DamageLaunched), c => DamageLaunched = c.ReadFloat()),
				new PropertySerialization(nameof(DamageDealt),() => BitConverter.GetBytes(DamageDealt), c => DamageDealt = c.ReadFloat())
			});
		}

		/// <summary>
		/// Adds the damage this hit put onto any of Self's nations, and ignores hits from other
		/// owners. Example: with OpponentId 3, an attack owned by 3 with distribution {10: 5, 12:
		/// 4} adds 5 when Self's nations have graph ids 10 and 20.
		/// </summary>
		public void OnRocketHit(IOffender attack)
		{
			if (attack.OwnerId != OpponentId)
				return;

			int amount;
			for (int i = 0; i < Self.Nations.Count; i++)
			{
				if (attack.DamageDistribution.TryGetValue(Self.Nations[i].GraphId, out amount))
					DamageDealt += amount;
			}
		}

		/// <summary>
		/// Uses the same sum as OnRocketHit, but it runs as soon as the offender enters the
		/// storage, whatever later happens to it.
		/// </summary>
		private void OnAttackLaunched(IOffender attack)
		{
			if (attack.OwnerId != OpponentId)
				return;

			int amount;
			for (int i = 0; i < Self.Nations.Count; i++)
			{
				if (attack.DamageDistribution.TryGetValue(Self.Nations[i].GraphId, out amount))
					DamageLaunched += amount;
			}
		}

		/// <summary>
		/// Drops the storage subscription so the storage stops calling into a disposed grudge.
		/// </summary>
		private void OnDisposing(IModel _)
		{
			_attacksStorage.Added -= OnAttackLaunched;
		}
	}

	[UsedImplicitly]
	public class GrudgeReactivePresenter : ReactivePresenter<GrudgeModel>
	{
		public GrudgeReactivePresenter(GrudgeModel model) : base(model) { }

		protected override void BindDataSourceImpl(GrudgeModel model)
		{

		}
	}

	public static class GrudgeExtensions
	{
		/// <summary>
		/// Returns the grudge with the largest positive DamageDealt + DamageLaunched, and a tie
		/// keeps the earlier grudge. An empty list or all-zero sums give null. Example: sums 0, 7,
		/// 7 return the second grudge.
		/// </summary>
		public static IGrudge PickHighest(this IList<IGrudge> grudges)
		{
			float total = 0;
			IGrudge target = null;

			for (int i = 0; i < grudges.Count; i++)
			{
				IGrudge grudge = grudges[i];
				float sum = grudge.DamageDealt + grudge.DamageLaunched;
				if (sum > total)
				{
					total = sum;
					target = grudge;
				}
			}

			return target;
		}
	}
}
