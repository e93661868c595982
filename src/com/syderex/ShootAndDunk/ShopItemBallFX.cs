using UnityEngine;

namespace com.syderex.ShootAndDunk
{
	/// <summary>
	/// Shop entry for a ball effect; field names are its saved JSON keys.
	/// </summary>
	public class ShopItemBallFX
	{
		public EBasketballFX ballFX;

		public bool isUnLocked;

		public int price;

		public ShopItemBallFX(EBasketballFX item, bool is_unlocked, int p)
		{
			ballFX = item;
			isUnLocked = is_unlocked;
			price = p;
		}
	}
}
