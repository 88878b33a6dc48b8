/*
 * Serializable pairing of a superpower name with a list of integer country IDs.
 */
using Evdarel.Superpowers;
using System;
using System.Collections.Generic;

namespace Evdarel.Achievements
{
	[Serializable]
	public struct ConquerRequirement
	{
		[SuperpowerName]
		public string SuperpowerName;

		public List<int> CountryIds;
	}
}
