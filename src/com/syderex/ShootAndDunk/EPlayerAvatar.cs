/*
 * Player characters; each value names a prefab registered under _Prefabs/Players by Scene.Build.
 */
namespace com.syderex.ShootAndDunk
{
	public enum EPlayerAvatar
	{
		AvatarBasketBoy,
		AvatarChinaGirl,
		AvatarCrocodile,
		AvatarAlien,
		AvatarCowBoy,
		AvatarIndian,
		AvatarNordic,
		AvatarPanda,
		AvatarPersia,
		AvatarWolfman,
		AvatarZombie,
	}
}
