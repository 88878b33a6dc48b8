/*
 * MonoBehaviour on the globe object that holds the inspector-set initial research types and
 * superpower data, and answers lookups over them.
 */
using System.Collections.Generic;
using Evdarel.Globe;
using Evdarel.Research;
using UnityEngine;

namespace Evdarel.Superpowers
{
	[RequireComponent(typeof(GlobeInfo))]
	[DisallowMultipleComponent]
	public class SuperpowersInfo : MonoBehaviour, ISuperpowersReader
	{
		[SerializeField] private List<ResearchType> _initialResearch;
		[SerializeField] private List<SuperpowerData> _superpowers;

		public IReadOnlyList<ResearchType> ResearchPaths => _initialResearch;
		/// <summary>
		/// Linear search by SuperpowerId that returns the first match, or null when no entry has
		/// that id.
		/// </summary>
		public ISuperpowerData GetById(int id) => _superpowers.Find(s => s.SuperpowerId == id);
		public IReadOnlyList<ISuperpowerData> AvailableSuperpowers => _superpowers;

		public void AddSuperpower(SuperpowerData superpower) => _superpowers.Add(superpower);
		public void RemoveSuperpower(SuperpowerData superpower) => _superpowers.Remove(superpower);
	}
}
