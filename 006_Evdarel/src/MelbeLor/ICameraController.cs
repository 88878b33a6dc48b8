/*
 * Animates camera look-at, zoom height, or both over a time, or places the camera instantly.
 */
using UnityEngine;

namespace Evdarel.MelbeLor
{
	public interface ICameraController
	{
		void LookAt(Vector3 lookAt, float time);
		void Zoom(float height, float time);
		void SetZoomAndLook(Vector3 lookAt, float height, float time);

		void SetZoomAndLookNoAnimation(Vector3 position);
	}
}
