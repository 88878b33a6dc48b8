using Ralvevik.BlindUtilities.Science.Coordinates;
using Evdarel.Globe;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Countries.DamageSystem
{
	public class DamagePointMeshBuilder
	{
		public DamagePointMesh Result { get; }

		private readonly LayerMask _countryLayerMask;
		private readonly IGlobeInfo _globeInfo;
		private readonly PhysicsScene _physicsScene;

		public DamagePointMeshBuilder([NotNull] IGlobeInfo globeInfo, LayerMask countryLayerMask)
		{
			Result = new DamagePointMesh();
			_globeInfo = globeInfo;
			_countryLayerMask = countryLayerMask;
			// The physics scene is taken from the first tile, so Tiles must not be empty. Raycasts
			// only see colliders in that tile's scene.
			_physicsScene = _globeInfo.Tiles[0].GameObject.scene.GetPhysicsScene();
			_countriesWithPoints = new System.Collections.Generic.HashSet<int>();
		}

		public void AddPoint(Vector3 point, int countryID)
		{
			var normalized = point.normalized;
			// Casts from 4 units outside the point to 4 units inside it, so the surface is found
			// whether the point lies above or below it.
			if (_physicsScene.Raycast(point + (normalized * 4f), -normalized, out var hit, 8f, _countryLayerMask))
			{
				// A mismatch only logs a warning. The point is still stored under the given
				// countryID.
				if (_globeInfo.IndexOf(hit.transform.gameObject) != countryID)
					Debug.LogWarning(
						$"Added point {point} is not over the chosen country {_globeInfo.Tiles[countryID].GameObject.name}. It's actually over {hit.transform.name}"
					);

				point = hit.point;
			}
			else
			{
				// On a miss the unsnapped point is kept and still added.
				Debug.LogWarning(
					$"Added point {point} is not over a country {_globeInfo.Tiles[countryID].GameObject.name}"
				);
			}

			AddPointToMesh(point.ToSpherical(), countryID);
		}

		public void Clear()
		{
			_countriesWithPoints.Clear();
			Result.Clear();
		}

		/// <summary>
		/// pointDensity is roughly the total point count. For 1000: a ≈ 0.01257, M_theta = 28
		/// rings, d_phi ≈ 0.112, and the ring nearest the equator gets 56 points.
		/// </summary>
		public void GeneratePoints(int pointDensity)
		{
			{
				// implementation was copied from here
				//http://stackoverflow.com/questions/9600801/evenly-distributing-n-points-on-a-sphere/44164075#44164075
				// Calculates a number of points, proportional to the area of the sphere
				float a = 4.0f * Mathf.PI / pointDensity;
				// Calculates the number of points along the axis between the poles
				int M_theta = Mathf.RoundToInt(Mathf.PI / Mathf.Sqrt(a));
				// Calculates the change in the polar angle, using the width and height of each point
				float d_theta = Mathf.PI / M_theta;
				// Calculates the change in the azimuthal angle
				float d_phi = a / d_theta;
				// Iterates over each point, in a zigzag pattern, starting at the north pole.
				for (int index_theta = 0; // Iterator for the polar angle
					index_theta < M_theta;
					index_theta++)
				{
					// Progression of the polar angle, from 0 to Pi radian.
					float theta = Mathf.PI * (index_theta + 0.5f) / M_theta;
					// Calculates the number of divisions starting from the pole, proportional to the y coordinate divided by the radius
					int M_phi = Mathf.RoundToInt((2f * Mathf.PI * Mathf.Sin(theta)) / d_phi);
					AddPointsOfCircle(theta, M_phi);
				}
			}

			// Runs after the grid so that countries too small to catch a grid point still get one,
			// at their transform position.
			EnsureEachCountryHasAPoint();

			return;

			void AddPointsOfCircle(float theta, int M_phi)
			{
				for (int index_phi = 0; // Inner iterator for the azimuthal angle
					index_phi < M_phi;
					index_phi++)
				{
					// Progression of the azimuthal angle, from 0 to 2 Pi radians
					float phi = 2.0f * Mathf.PI * index_phi / M_phi;
					AddPoint(new Spherical(_globeInfo.Radius, theta, phi));
				}
			}
		}

		private void EnsureEachCountryHasAPoint()
		{
			var countries = _globeInfo.Tiles;
			for (int i = 0; i < countries.Count; i++)
			{
				// Uses IndexOf rather than i so the ID matches the one AddPointToMesh records.
				var countyID = _globeInfo.IndexOf(countries[i]);
				if (_countriesWithPoints.Contains(countyID))
					continue;

				var center = countries[i].Transform.position;
				AddPoint(center, countyID);
			}
		}

		private void AddPoint(Spherical spherical)
		{
			var p = spherical.ToCartesian();
			var normalized = p.normalized;
			// Grid points with no country within 1 unit of the surface are dropped. Stored points
			// keep the globe radius and are not snapped.
			if (!_physicsScene.Raycast(p + normalized, -normalized, out var hit, 2f, _countryLayerMask))
			{
				return;
			}

			var index = _globeInfo.IndexOf(hit.transform.gameObject);
			// A negative index means the hit object is not a tile.
			if (index >= 0)
			{
				AddPointToMesh(spherical, index);
			}
		}

		private void AddPointToMesh(Spherical spherical, int countryID)
		{
			Result.Add(spherical, countryID);
			_countriesWithPoints.Add(countryID);
		}

		private readonly System.Collections.Generic.HashSet<int> _countriesWithPoints;
	}
}
