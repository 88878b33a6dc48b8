/*
 * Holds the four abilities of one superpower and what is needed to save and restore them. The
 * injected constructor fills the serialization list with the superpower id, three abilities and
 * the first-strike cooldown, while the plain constructor only stores the ids. On load, the
 * cooldown waits in a field until Initialize supplies the live FirstStrike ability, which then has
 * its cooldown reset from it. Initialize then sets the flag and raises Initialized, which the
 * presenter waits on.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Evdarel.Ability;
using Evdarel.GameActions;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Superpowers.Abilities
{
	[UsedImplicitly]
	public class SuperpowerAbilitiesModel : SerializableModel<SuperpowerAbilitiesModel>, ISuperpowerAbilities
	{
		/// <summary>
		/// Holds a restored cooldown until Initialize applies it; null means nothing was loaded.
		/// </summary>
		private IGameAction _deserializedFirstStrikeCooldown;
		public int SuperpowerId { get; private set; }
		public event Action<ISuperpowerAbilities> Initialized;
		public bool IsInitialized { get; private set; }

		protected sealed override List<PropertySerialization> SerializationStrategy { get; } = new List<PropertySerialization>();

		public SuperpowerAbilitiesModel(int id, int superpowerId) : base(id)
		{
			SuperpowerId = superpowerId;
			RegisterDataStreams(this);
		}

		public IAbility FirstStrike { get; private set; }
		public IAbility Scan { get; private set; }
		public IAbility Superweapon1 { get; private set; }
		public IAbility Superweapon2 { get; private set; }

		[Inject]
		public SuperpowerAbilitiesModel(int id, int superpowerId, AbilityPropertySerializationFactory abilityPropSerializationFactory, GameActionPropertySerializationFactory gameActionPropertySerializationFactory) : this(id, superpowerId)
		{
			// FirstStrike itself is not in this list, only its cooldown. Saving casts
			// FirstStrike.Cooldown to FirstStrikeLoadProgress, so FirstStrike must be set before
			// serialization.
			SerializationStrategy.AddRange(new[]
			{
				new PropertySerialization("SuperpowerId",
					() => BitConverter.GetBytes(SuperpowerId),
					c => SuperpowerId = c.ReadInt()),

				abilityPropSerializationFactory.Create("Scan", () => Scan, s => Scan = s),
				abilityPropSerializationFactory.Create("Superweapon1", () => Superweapon1, s => Superweapon1 = s),
				abilityPropSerializationFactory.Create("Superweapon2", () => Superweapon2, s => Superweapon2 = s),
				
				gameActionPropertySerializationFactory.Create("Cooldown", () => ((FirstStrikeLoadProgress) FirstStrike.Cooldown).FixedTimeCooldown, 
					a => _deserializedFirstStrikeCooldown = a),
			});
		}

		public void Initialize(IAbility firstStrike, IAbility scan, IAbility weapon1, IAbility weapon2)
		{
			FirstStrike = firstStrike;
			// This comes after FirstStrike is assigned because the reset acts on the live
			// ability's cooldown object.
			if (_deserializedFirstStrikeCooldown != null)
			{
				((FirstStrikeLoadProgress) FirstStrike.Cooldown).ResetCooldown(_deserializedFirstStrikeCooldown);
			}
			Scan = scan;
			Superweapon1 = weapon1;
			Superweapon2 = weapon2;
			
			// The flag is set before the event fires, so handlers and later binders see the same
			// initialized state.
			IsInitialized = true;
			Initialized?.Invoke(this);
		}

		public override string ToString() => $"SuperpowerAbilities {SuperpowerId}";
	}
}
