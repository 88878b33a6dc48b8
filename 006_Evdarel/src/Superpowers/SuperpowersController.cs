/*
 * Builds and wires superpowers. AddSuperpower creates the power and its research, claims each
 * starting country as a nation (the capital through ClaimCapital), loads starting rockets, hooks
 * nation disposal and attaches abilities. When storage reports an added power, the controller
 * mirrors its effects into capacity and rocket levels and creates its diplomacy commands. It also
 * links two end conditions. Losing the last nation announces destruction and clears IsAlive.
 * IsAlive turning false frees and disposes all remaining nations. Dispose unhooks storage and
 * drops the nation-count subscriptions.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Evdarel.Countries;
using Evdarel.Diplomacy;
using Evdarel.Nations;
using Evdarel.Research;
using Evdarel.Rockets;
using Evdarel.Superpowers.Abilities;
using Evdarel.UiImplementation.Announcements;
using Evdarel.UiImplementation.Announcements.Announcers;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Evdarel.Superpowers
{
	[UsedImplicitly]
	public sealed class SuperpowersController : ISuperpowersController, IDisposable
	{
		private readonly NegotiateCommand.Factory                                        _negotiateFactory;
		private readonly LeavePactCommand.Factory                                        _leavePactFactory;
		private readonly SuperpowerFactory _factory;
		private readonly SuperpowerAbilitiesFactory                                      _abilitiesFactory;
		
		private readonly SuperpowerResearchFactory                                       _researchFactory;

		private readonly INationsController _nationsController;
		
		private readonly CompositeDisposable                                             _disposable;

		private readonly IEntitiesStorage<ISuperpower>                                   _powersStorage;

		private readonly IAnnouncer<SuperpowerAnnouncementData>                          _announcer;

		public SuperpowersController(SuperpowerFactory factory,
		                             SuperpowerAbilitiesFactory abilitiesFactory,
		                             NegotiateCommand.Factory negotiateFactory,
		                             LeavePactCommand.Factory leavePactFactory,
		                             SuperpowerResearchFactory researchFactory,
		                             IEntitiesStorage<ISuperpower> powersStorage, 
		                             [Inject(Id = SuperpowerAnnouncementType.Destruction)] IAnnouncer<SuperpowerAnnouncementData> announcer, 
		                             INationsController nationsController)
		{
			_factory                = factory.AssertNotNull();
			_abilitiesFactory       = abilitiesFactory.AssertNotNull();
			_negotiateFactory       = negotiateFactory.AssertNotNull();
			_leavePactFactory       = leavePactFactory.AssertNotNull();
			_researchFactory        = researchFactory.AssertNotNull();
			_powersStorage          = powersStorage.AssertNotNull();
			_nationsController      = nationsController.AssertNotNull();
			_announcer              = announcer.AssertNotNull();
			_disposable = new CompositeDisposable();

			// Powers put into storage after this point are wired by OnSuperpowerAdded.
			_powersStorage.Added += OnSuperpowerAdded;
		}
		
		public ISuperpower AddSuperpower(ISuperpowerData data, IList<WeaponType> superweapons)
		{
			var initialCountries = data.InitialCountries;
			var power = _factory.Create(data, superweapons);
			
			_researchFactory.Create(data.SuperpowerId);
			
			for (int i = 0, count = initialCountries.Count; i < count; i++)
			{
				INation nation;
				
				// A country is the capital when its id equals data.CapitalCountry; with
				// SuperpowerData that is the first listed country.
				if (initialCountries[i].GraphId == data.CapitalCountry)
				{
					nation = _nationsController.ClaimCapital(data.SuperpowerId, data.CapitalCountry);
					power.Capital = nation;
				}
				else
				{
					nation = _nationsController.ClaimNation(data.SuperpowerId, initialCountries[i].GraphId);
				}
				
				nation.Silos.GetRockets(WeaponType.Cruise).ModifyReadyCount(initialCountries[i].Cruise);
				nation.Silos.GetRockets(WeaponType.IRBM).ModifyReadyCount(initialCountries[i].IRBM);
				nation.Silos.GetRockets(WeaponType.ICBM).ModifyReadyCount(initialCountries[i].ICBM);
				
				// Going over silo capacity only logs a warning; the rockets stay and the nation is
				// still added.
				if (nation.Silos.Count > nation.SiloCapacity)
				{
					BlindLog.Warning($"Nation initially has more rockets than it's capacity! Country ID: {nation.Country.GraphId}");
				}
				
				power.Nations.Add(nation);
				// The handler captures this power, so a disposed nation is removed from the list
				// of the power that claimed it.
				nation.Disposing += disposing => OnNationDisposing(power, disposing);
			}
			
			power.Abilities = _abilitiesFactory.Create(data.SuperpowerId);

			return power;
		}

		private void OnSuperpowerAdded(ISuperpower power)
		{
			var id = power.StaticData.SuperpowerId;
			// Runs once at once so that capacity and levels match the current effects before any
			// change arrives.
			power.Effects.ValueModified += _ => OnBlackboardModified(power);
			OnBlackboardModified(power);
			
			var nations = power.GetCollection<INation>("Nations");
			// The count observer does not emit the current count, so only a later drop to zero
			// ends the power.
			nations.ObserveCountChanged(false).Where(count => count == 0).Subscribe(_ => OnSuperpowerDestroyed(power)).AddTo(_disposable);

			power.NegotiateCommand = _negotiateFactory.Create(id);
			power.LeavePactCommand = _leavePactFactory.Create(power);
			
			power.GetProperty<bool>("IsAlive").Where(a => !a).Subscribe(_ => OnPowerKilled(power));
		}

		/// <summary>
		/// If the disposed object is not found in the list, or is not an INation, one null entry is
		/// removed instead, if there is one.
		/// </summary>
		private static void OnNationDisposing(ISuperpower power, IModel disposed)
		{
			if (!power.Nations.Remove(disposed as INation))
			{
				power.Nations.Remove(null);
			}
		}

		/// <summary>
		/// Copies the "SiloCapacity", "Cruise", "IRBM" and "ICBM" effect values into the matching
		/// power properties.
		/// </summary>
		private static void OnBlackboardModified(ISuperpower power)
		{
			power.SiloCapacity = power.Effects.Get<int>("SiloCapacity");
			power.CruiseLevel  = power.Effects.Get<int>("Cruise");
			power.IRBMLevel    = power.Effects.Get<int>("IRBM");
			power.ICBMLevel    = power.Effects.Get<int>("ICBM");
		}
		
		/// <summary>
		/// Each Dispose raises Disposing, which removes that nation through OnNationDisposing. The
		/// loop depends on this so that index 0 moves on and the count reaches zero. Each country
		/// is set to Free before its nation is disposed.
		/// </summary>
		private static void OnPowerKilled(ISuperpower power)
		{
			while (power.Nations.Count > 0)
			{
				var nation = power.Nations[0];
				nation.Country.State = CountryState.Free;
				nation.Dispose();
			}
		}

		/// <summary>
		/// The guard limits the announcement to a power that is still alive. Losing the last nation
		/// announces, then clears IsAlive, and the kill handler finds nothing left. If IsAlive is
		/// cleared first, disposing the nations later drops the count to zero, and this returns
		/// without announcing.
		/// </summary>
		private void OnSuperpowerDestroyed(ISuperpower power)
		{
			if (!power.IsAlive)
			{
				return;
			}
			
			_announcer.PostAnnouncement(new SuperpowerAnnouncementData(power.StaticData.SuperpowerId));
			power.IsAlive = false;
		}

		public void Dispose()
		{
			_powersStorage.Added -= OnSuperpowerAdded;
			_disposable?.Dispose();
		}
	}
}
