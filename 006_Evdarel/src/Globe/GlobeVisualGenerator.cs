/*
 * Builds the border outline geometry for one country mesh. It instantiates the border prefab under
 * the parent and names it after the mesh. MeshBorder then splits the mesh's triangles into index
 * loops along its open edges. If the mesh is malformed, the faulty vertex and its border
 * neighbours are drawn as debug rays and the empty holder is returned. Otherwise each loop becomes
 * a vertex path that MeshLine turns into a line of the given width. The result is stored on a
 * RuntimeMesh component.
 */
using Evdarel.Procedural;
using UnityEngine;

namespace Evdarel.Globe
{
	public static class GlobeVisualGenerator
	{
		public static GameObject GenerateBorder(MeshFilter originalMesh, Transform parent, float width, GameObject borderPrefab)
		{
			GameObject holder = Object.Instantiate(borderPrefab, parent, false);
			holder.name = originalMesh.name ?? "";
			
			var borders = new System.Collections.Generic.List<System.Collections.Generic.List<int>>();
			try
			{
				MeshBorder.GetBorderIndicesNonAlloc(originalMesh.sharedMesh.triangles, borders);
			}
			catch (MalformedMeshException e)
			{
				Debug.LogError($"Wrong mesh: {e.Message}. Mesh: {originalMesh.name}. Vertex Index: {e.ErrorIndex}");
				// The ray direction is the bad vertex's world position normalized, so it points
				// away from the world origin. The rays last 40 seconds: red marks the reported
				// vertex and yellow its border neighbours.
				Vector3 badVertex = originalMesh.sharedMesh.vertices[e.ErrorIndex];
				Vector3 wpos = originalMesh.transform.TransformPoint(badVertex);
				Vector3 worldPos = wpos.normalized;
				Debug.DrawRay(originalMesh.transform.TransformPoint(badVertex), worldPos, Color.red, 40.0f);

				for (int i = 0; i < e.BorderNeighbours.Length; i++)
				{
					badVertex = originalMesh.sharedMesh.vertices[e.BorderNeighbours[i]];
					Debug.DrawRay(originalMesh.transform.TransformPoint(badVertex), worldPos, Color.yellow, 40.0f);
				}

				return holder; // Skip incorrect meshes which could cause problems
			}

			var transform = originalMesh.transform;
			// Expressing a transform's own negative right axis in its local space always gives
			// (-1, 0, 0).
			var countryDirection = transform.InverseTransformDirection(-transform.right);
			var mesh = new Mesh();

			for (int i = 0; i < borders.Count; i++)
			{
				var border = borders[i];

				var vertices = originalMesh.sharedMesh.vertices;
				var verticesInBorder = new Vector3[border.Count];
				
				for (int j = 0; j < border.Count; j++)
				{
					verticesInBorder[j] = vertices[border[j]];
				}
				
				// The same mesh instance is passed for every border loop, so all loops go into one
				// Mesh.
				MeshLine.CreateLine(mesh, verticesInBorder, width, countryDirection);
			}

			var runtimeMesh = holder.AddComponent<RuntimeMesh>();
			runtimeMesh.Serialize(mesh);
			return holder;
		}
	}
}
