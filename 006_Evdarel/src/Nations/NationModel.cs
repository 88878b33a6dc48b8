/*
 * Holds one nation's country, silos, owner id, current activity and silo capacity, plus the
 * commands attached to it. The injected constructor chains to the basic one, then keeps the
 * superpower storage and the static silo cap and lists how each property is written to and read
 * back from bytes. Silo capacity is capped by the owning superpower's capacity, plus one for its
 * capital, and by the static maximum; lowering it trims the arsenal. Disposing releases the
 * attack, build and expand commands and the silos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evdarel.Countries;
using Evdarel.Data;
using Evdarel.Expanding;
using Evdarel.Game;
using Evdarel.Game.Session;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Model;
using Evdarel.Serialization;
using Evdarel.Superpowers;
using Evdarel.Constructions;
using Evdarel.Research.Effects;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;
using Zenject;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Nations
{
	// ReSharper disable once UnusedType.Global
	[UsedImplicitly]
	public class NationModel : SerializableModel<NationModel>, INation
	{
		/// <summary>
		/// Activity is held in a model property so that presenters can subscribe to its changes by
		/// name.
		/// </summary>
		private readonly SingleModelProperty<IGameAction> _activity;
		private readonly IEntitiesStorage<ISuperpower> _superpowers;
		/// <summary>
		/// Upper bound from static data that no nation's silo capacity may exceed, capital bonus
		/// included.
		/// </summary>
		private readonly int _maxSiloCapacity;

		public ICountry Country { get; private set; }
		public NationSilos Silos { get; private set; }
		public int Owner { get; private set; }

		public IGameAction Activity
		{
			get => _activity.Value;
			set => _activity.Value = value;
		}

		public IExpandCommand ExpandCommand { get; set; }
		public IAttackCommand AttackCommand { get; set; }
		public IBuildCommand BuildCommand { get; set; }
		public IValidatingCommand QuickDefendCommand { get; set; }
		public ICommand<IOffender> ManualDefendCommand { get; set; }
		public ICommand DeconstructCommand { get; set; }

		protected sealed override List<PropertySerialization> SerializationStrategy { get; } = new List<PropertySerialization>();
		private readonly SingleProperty<int> _siloCapacity = new SingleProperty<int>();

		/// <summary>
		/// Sets no superpower storage, silo cap or serialization entries; only the injected
		/// constructor below fills those in.
		/// </summary>
		public NationModel(int id, ICountry country, NationSilos silos, int owner) : base(id)
		{
			Country = country;
			Silos = silos;
			Owner = owner;
			_activity = new SingleModelProperty<IGameAction>();

			RegisterDataStreams(this);
		}

		public int SiloCapacity => _siloCapacity.Value;

		/// <summary>
		/// A nation with no country reports graph id 0.
		/// </summary>
		public int GraphId => Country?.GraphId ?? 0;

		[Inject]
		public NationModel(
			int id,
			ICountry country,
			NationSilos silos,
			int owner,
			IEntitiesStorage<ISuperpower> superpowers,
			StaticData staticData,
			CountryPropertySerializationFactory countryPropSerializationFactory,
			GameActionPropertySerializationFactory gameActionPropSerializationFactory) : this(id, country, silos, owner)
		{
			_superpowers = superpowers.AssertNotNull();
			_maxSiloCapacity = staticData.MaxSiloCapacity;
			Disposing += OnDisposing;
			// Each entry pairs a property name with a getter that produces bytes and a setter that
			// consumes them.
			SerializationStrategy.AddRange(new[]
			{
				countryPropSerializationFactory.Create(
					nameof(Country),
					() => Country,
					c => Country = c),
				new PropertySerialization(
					nameof(Silos),
					() => Silos.Serialize(),
					c =>
					{
						// A fresh NationSilos is created before reading, so the restored counts
						// never mix with the previous instance.
						Silos = new NationSilos();
						Silos.Deserialize(c);
					}),
				new PropertySerialization(
					nameof(Owner),
					() => BitConverter.GetBytes(Owner),
					c => Owner = c.ReadInt()),
				new PropertySerialization(
					nameof(SiloCapacity),
					() => BitConverter.GetBytes(SiloCapacity),
					s => _siloCapacity.Value = s.ReadInt()),
				gameActionPropSerializationFactory.Create(
					nameof(Activity),
					() => Activity,
					a => Activity = a)
			});
		}

		public int GetMaxSiloCapacity()
		{
			var power = GetSuperpower();
			// Example: power capacity 3, this is its capital, cap 5 gives min(3 + 1, 5) = 4; if no
			// superpower has this owner id, the result is 0.
			return power == null ? 0 : Math.Min(power.SiloCapacity + (IsCapital() ? 1 : 0), _maxSiloCapacity);
		}

		public void SetSiloCapacity(int value)
		{
			value = Math.Min(value, GetMaxSiloCapacity());
			// Only a shrinking capacity trims rockets; growing or equal values just store the
			// clamped number.
			if (value < _siloCapacity.Value)
			{
				Silos.ClampArsenalToCapacity(value);
			}
			_siloCapacity.Value = value;
		}

		public bool IsCapital()
		{
			var superpower = GetSuperpower();
			return superpower != null && superpower.StaticData.CapitalCountry == Country.GraphId;
		}

		private ISuperpower GetSuperpower()
		{
			// The owner is matched by superpower id in the storage; no match returns null.
			return _superpowers.Entities.FirstOrDefault(s => s.StaticData.SuperpowerId == Owner);
		}

		private void OnDisposing(IModel obj)
		{
			// Unsubscribes first so the handler runs once for this model.
			Disposing -= OnDisposing;
			AttackCommand?.Dispose();
			BuildCommand?.Dispose();
			ExpandCommand?.Dispose();
			Silos?.Dispose();
		}

		public override string ToString() => $"Nation {GraphId} (owner: {Owner})";
	}
}
