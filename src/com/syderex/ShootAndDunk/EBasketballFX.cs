/*
 * Ball effects; each value names a prefab registered under _Prefabs/FX.
 */
namespace com.syderex.ShootAndDunk
{
	public enum EBasketballFX
	{
		FxNormal,
		FxFire,
		FxAir,
		FxFrost,
		FxWater,
		FxLife,
		FxEarth,
		FxLightning,
		FxArcane,
		FxLight,
		FxShadow,
	}
}
