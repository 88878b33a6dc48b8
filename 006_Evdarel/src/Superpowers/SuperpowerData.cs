/*
 * Serializable setup data for one superpower: name, colours, icon, difficulty text, starting
 * countries with their rocket counts, and starting research levels. The capital is whichever
 * country sits first in the country list. Materials are built later from a base material, and
 * research levels are looked up or created per type on demand.
 */
using System;
using System.Collections.Generic;
using Evdarel.Scenarios;
using I2.Loc;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Rockets;
using Evdarel.Research;
using UnityEngine;

namespace Evdarel.Superpowers
{
	[Serializable]
	public sealed class SuperpowerData : ISuperpowerData
	{
		public int                             SuperpowerId => _superpowerId;

		public IReadOnlyList<SuperpowerNationData> InitialCountries => _initialCountries;
		
		/// <summary>
		/// The getter reads the first entry, so it throws when the list is empty. The setter moves
		/// the entry with that graph id to the front and does nothing for an unknown id.
		/// </summary>
		public int CapitalCountry
		{
			get => InitialCountries[0].GraphId;
			set
			{
				var entry = _initialCountries.Find(c => c.GraphId == value);
				if (entry == null)
				{
					return;
				}
				
				_initialCountries.Remove(entry);
				_initialCountries.Insert(0, entry);
			}
		}
		
		public string                          Name        
		{
			get => _name;
			set => _name = value;
		}

		public Color                           Color
		{
			get => _color;
			set => _color = value;
		}
		
		public Color                           NightColor
		{
			get => _nightColor;
			set => _nightColor = value;
		}
		
		public Sprite                          Icon
		{
			get => _icon;
			set => _icon = value;
		}
		
		public LocalizedString                 Difficulty
		{
			get => _difficulty;
			set => _difficulty = value;
		}
		
		/// <summary>
		/// Same colour with alpha forced to 1, whatever alpha the serialized colour has.
		/// </summary>
		public Color                           ColorFullAlpha => new Color(_color.r, _color.g, _color.b, 1);

		public Material                        IdleMaterial { get; private set; }
		public Material                        BusyMaterial { get; private set; }
		
		[SerializeField]         private string                          _name;
		[SerializeField]         private int                             _superpowerId;
		[SerializeField]         private List<SuperpowerNationData>      _initialCountries;
		[SerializeField]         private Color                           _color;
		[SerializeField]         private Color                           _nightColor;
		[SerializeField]         private Sprite                          _icon;
		[SerializeField]         private LocalizedString                 _difficulty;
		[SerializeField]         private List<ScenarioSuperpowerInitialResearch> _initialResearch;

		public  SuperpowerData(int id)
		{
			_initialCountries = new List<SuperpowerNationData>();
			_initialResearch  = new List<ScenarioSuperpowerInitialResearch>();
			_superpowerId     = id;
		}

		public void AddCountry(SuperpowerNationData country)
		{
			_initialCountries.Add(country);
		}
		
		public void RemoveCountry(SuperpowerNationData country)
		{
			_initialCountries.Remove(country);
		}

		/// <summary>
		/// Builds two new material copies of the base. Busy is 80% of the way to black, so pure red
		/// (1,0,0) becomes (0.2,0,0). Both properties stay null until this runs.
		/// </summary>
		public void MakeMaterials(Material baseMaterial)
		{
			IdleMaterial = new Material(baseMaterial)
			{
				color = Color
			};
			BusyMaterial = new Material(baseMaterial)
			{
				color = Color.Lerp(Color, Color.black, 0.8f)
			};
		}

		/// <summary>
		/// The first entry for the type wins, and a type with no entry reads as level 0.
		/// </summary>
		public int GetInitialResearchLevel(ResearchType type)
		{
			return _initialResearch.Find(r => r.Research == type)?.Level ?? 0;
		}

		/// <summary>
		/// Updates the existing entry or appends a new one, so setting levels only through here
		/// keeps one entry per type.
		/// </summary>
		public void SetInitialResearchLevel(ResearchType type, int level)
		{
			var research = _initialResearch.Find(r => r.Research == type);
			if (research == null)
			{
				research = new ScenarioSuperpowerInitialResearch(type);
				_initialResearch.Add(research);
			}
			research.Level = level;
		}
	}

	/// <summary>
	/// One starting country: its graph id and its starting ready counts of cruise, IRBM and ICBM
	/// rockets. SuperpowersController.AddSuperpower applies these counts to the claimed nation.
	/// </summary>
	[Serializable]
	public class SuperpowerNationData
	{
		public int GraphId;
		public int Cruise;
		public int IRBM;
		public int ICBM;
	}
}
