/*
 * Creates a sound effect for a clip, unplaced, at a point or following a transform; looping
 * defaults to false.
 */
using UnityEngine;

namespace Evdarel.Audio.SFX
{
	public interface ISFXFactory
    {
		ISFX GetSFX(AudioClip clip, bool loop = false);
		ISFX GetSFX(AudioClip clip, Vector3 position, bool loop = false);
		ISFX GetSFX(AudioClip clip, Transform followTarget, bool loop = false);
	}
}
