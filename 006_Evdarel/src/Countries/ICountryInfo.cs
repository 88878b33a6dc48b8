/*
 * Scene-side country data: Unity objects for the country, its view and mesh, plus chile factor and
 * globe region.
 */
using Evdarel.Globe;
using UnityEngine;

namespace Evdarel.Countries
{
	public interface ICountryInfo
	{
		GameObject GameObject { get; }
		Transform Transform { get; }
		Transform ArsenalLocator { get; }
		TileView TileView { get; }
		MeshFilter MeshFilter { get; }
		float ChileFactor { get; }
		GlobeRegion Region { get; }
	}
}
