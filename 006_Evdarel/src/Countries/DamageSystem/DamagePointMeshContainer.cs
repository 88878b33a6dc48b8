/*
 * Unity component holding a serialized damage point mesh; after deserialization it recounts the
 * points.
 */
using UnityEngine;

namespace Evdarel.Countries.DamageSystem
{
	[RequireComponent(typeof(Globe.GlobeInfo))]
	public class DamagePointMeshContainer : MonoBehaviour, ISerializationCallbackReceiver
	{
		public DamagePointMesh DamagePointMesh;

		public void OnBeforeSerialize() { }

		public void OnAfterDeserialize() => DamagePointMesh.RecalculatePointCount();
	}
}
