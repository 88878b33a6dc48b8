/*
 * Keeps a nation's cruise, IRBM and ICBM silos together and sums their counts. Changes from all
 * three silos are merged into one stream. SiloArray fixes a single order, which serialization,
 * deserialization and trimming all follow. Trimming and forced destruction remove rockets through
 * each silo's Reduce.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvevik.MVRP.Model;
using Evdarel.Rockets;
using UniRx;

namespace Evdarel.Nations
{
	public class NationSilos : IDisposable
	{
		private readonly Dictionary<WeaponType, Silo> _silos;

		public Silo[] SiloArray { get; }
		/// <summary>
		/// Totals across the three silos; each silo is looked up directly, so all three keys must
		/// exist.
		/// </summary>
		public int Count => _silos[WeaponType.Cruise].TotalCount + _silos[WeaponType.IRBM].TotalCount + _silos[WeaponType.ICBM].TotalCount;
		public int Ready => _silos[WeaponType.Cruise].ReadyCount + _silos[WeaponType.IRBM].ReadyCount + _silos[WeaponType.ICBM].ReadyCount;
		public IObservable<Unit> Changed { get; }

		/// <summary>
		/// Picks the ready type in priority order ICBM, IRBM, Cruise, or None when nothing is
		/// ready.
		/// </summary>
		public WeaponType First
		{
			get
			{
				if (_silos[WeaponType.ICBM].ReadyCount > 0) return WeaponType.ICBM;
				if (_silos[WeaponType.IRBM].ReadyCount > 0) return WeaponType.IRBM;
				if (_silos[WeaponType.Cruise].ReadyCount > 0) return WeaponType.Cruise;
				return WeaponType.None;
			}
		}

		/// <summary>
		/// Ready types listed in SiloArray order, which need not match First's priority.
		/// </summary>
		public WeaponType[] Available => SiloArray.Where(s => s.ReadyCount > 0).Select(s => s.Type).ToArray();

		public NationSilos()
		{
			_silos = new Dictionary<WeaponType, Silo>(WeaponTypeComparer.Instance)
				{
					{WeaponType.Cruise, new Silo(WeaponType.Cruise)},
					{WeaponType.IRBM, new Silo(WeaponType.IRBM)},
					{WeaponType.ICBM, new Silo(WeaponType.ICBM)}
				};
			// This order is what Serialize and Deserialize rely on to line up with each other.
			SiloArray = _silos.Values.ToArray();
			Changed = _silos[WeaponType.Cruise].Changed
				.Merge(_silos[WeaponType.IRBM].Changed)
				.Merge(_silos[WeaponType.ICBM].Changed)
				.AsUnitObservable();
		}

		public Silo GetRockets(WeaponType type) => _silos[type];

		public void Dispose()
		{
			foreach (var silo in _silos.Values)
			{
				silo.Dispose();
			}
		}

		public void ClampArsenalToCapacity(int value)
		{
			var count = Count;
			if (value < count)
			{
				var delta = count - value;
				// Walks from the last silo back, passing each Reduce what is left to remove and
				// taking its return as what still remains. Example: count 7, value 4 gives delta
				// 3.
				for (var i = SiloArray.Length - 1; i >= 0 && delta > 0; i--)
				{
					delta = SiloArray[i].Reduce(delta);
				}
			}
		}

		public void ForceDestroy()
		{
			var type = First;
			// None is not a key, so with nothing ready no rocket is removed.
			if (_silos.TryGetValue(type, out var silo))
			{
				silo.Reduce(1);
			}
		}

		public byte[] Serialize()
		{
			// Three silos times four bytes times three ints gives 36 bytes.
			var silosBytes = new byte[(SiloArray.Length * 4) * 3]; // silos * bytes per int * parameters per silo

			var from = 0;
			for (var i = 0; i < SiloArray.Length; i++)
			{
				var silo = SiloArray[i];

				// BitConverter uses machine byte order, so the reader must share it.
				Array.Copy(BitConverter.GetBytes(silo.ReadyCount), 0, silosBytes, from, sizeof(int));
				from += sizeof(int);
				Array.Copy(BitConverter.GetBytes(silo.ConstructionCount), 0, silosBytes, from, sizeof(int));
				from += sizeof(int);
				Array.Copy(BitConverter.GetBytes(silo.DeconstructionCount), 0, silosBytes, from, sizeof(int));
				from += sizeof(int);
			}

			return silosBytes;
		}

		public void Deserialize(ByteArrayConverter converter)
		{
			for (var i = 0; i < SiloArray.Length; i++)
			{
				var silo = SiloArray[i];
				// Reads ready, construction and deconstruction counts per silo in the same order
				// Serialize wrote them.
				silo.ModifyReadyCount(converter.ReadInt());
				silo.ModifyConstructionCount(converter.ReadInt());
				silo.ModifyDeconstructionCount(converter.ReadInt());
			}
		}
	}
}
