/*
 * Serializable container pairing the avatar and ball-effect shop catalogs that the config code
 * saves.
 */
using UnityEngine;
using System.Collections.Generic;

namespace com.syderex.ShootAndDunk
{
	public class AllShopItems
	{
		public List<ShopItemAvatar> allShopItemAvatar = new List<ShopItemAvatar>();

		public List<ShopItemBallFX> allShopItemBallFX = new List<ShopItemBallFX>();
	}
}
