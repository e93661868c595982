/*
 * Shop entry for one ball effect, holding whether it is unlocked and its purchase price.
 */
using UnityEngine;

namespace com.syderex.ShootAndDunk
{
	public class ShopItemBallFX
	{
		public EBasketballFX ballFX;

		public bool isUnLocked;

		public int price;

		public ShopItemBallFX(EBasketballFX ball_fx, bool is_unlocked, int item_price)
		{
			ballFX = ball_fx;
			isUnLocked = is_unlocked;
			price = item_price;
		}
	}
}
