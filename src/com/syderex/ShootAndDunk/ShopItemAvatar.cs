using UnityEngine;

namespace com.syderex.ShootAndDunk
{
	/// <summary>
	/// Shop entry for a character; field names are its saved JSON keys.
	/// </summary>
	public class ShopItemAvatar
	{
		public EPlayerAvatar playerAvatar;

		public bool isUnLocked;

		public int price;

		public ShopItemAvatar(EPlayerAvatar pa, bool is_unlocked, int p)
		{
			playerAvatar = pa;
			isUnLocked = is_unlocked;
			price = p;
		}
	}
}
