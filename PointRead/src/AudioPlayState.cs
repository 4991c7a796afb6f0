/*
 * Playback states of an audio clip: playing, paused, played, stopped.
 */
namespace PointRead
{
	public enum AudioPlayState
	{
		Playing,
		Pause,
		Played,
		Stop,
	}
}
