/*
 * Sound effects; each value is the index of its clip in SoundController.soundClips.
 */
namespace com.syderex.ShootAndDunk
{
	public enum ESoundFX
	{
		Bridge,
		Goal,
		DunkSuccess,
		Failed,
		Shoot,
		Walk,
		Jump,
		Dunk,
	}
}
