/*
 * Disposable sound effect with a write-only pitch and play and stop controls.
 */
using System;

namespace Evdarel.Audio.SFX
{
	public interface ISFX : IDisposable
    {
		float Pitch { set; }

		void Play();
		void Stop();
	}
}
