/*
 * Shop entry for one player avatar, holding whether it is unlocked and its purchase price.
 */
using UnityEngine;

namespace com.syderex.ShootAndDunk
{
	public class ShopItemAvatar
	{
		public EPlayerAvatar playerAvatar;

		public bool isUnLocked;

		public int price;

		public ShopItemAvatar(EPlayerAvatar player_avatar, bool is_unlocked, int item_price)
		{
			playerAvatar = player_avatar;
			isUnLocked = is_unlocked;
			price = item_price;
		}
	}
}
