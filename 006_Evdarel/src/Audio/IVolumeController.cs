/*
 * Gets and sets the master and music volume as floats.
 */
namespace Evdarel.Audio
{
	public interface IVolumeController
	{
		float MasterVolume { get; set; }
		float MusicVolume { get; set; }
	}
}
