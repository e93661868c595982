/*
 * The two game modes: BallTrigger acts only in SHOOT, DunkTrigger only in DUNK.
 */
namespace com.syderex.ShootAndDunk
{
	public enum EGameType
	{
		SHOOT,
		DUNK,
	}
}
