/*
 * Holds a bot's remembered picture of the match: strength perceptions globally, of itself now and
 * before, relative to others and per enemy, integer-keyed value perceptions of countries and
 * nations, a peak nation count and the last best-target owner, plus a lookup of the perception for
 * one superpower ID.
 */
using Evdarel.Bots.Perception;
using System.Collections.Generic;

namespace Evdarel.Bots
{
	public interface IBotMemory
	{
		int SuperpowerId { get; }

		SuperpowerStrengthPerception GlobalSituation { get; set; }
		SuperpowerStrengthPerception PreviousOwnSituation { get; set; }
		SuperpowerStrengthPerception OwnSituation { get; set; }
		SuperpowerStrengthPerception RelationToOthers { get; set; }

		List<SuperpowerStrengthPerception> EnemiesPerception { get; }
		IDictionary<int, INationValuePerception> CountriesPerception { get; }

		IDictionary<int, INationValuePerception> NationsPerception { get; }

		int PeakNations { get; set; }
		int LastRememberedBestTargetOwner { get; set; }

		SuperpowerStrengthPerception GetPerceptionOfPower(int superpowerId);
	}
}
