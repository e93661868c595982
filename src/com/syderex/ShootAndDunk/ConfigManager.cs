/*
 * Keeps the game's saved scores, sound levels, selections, tutorial counters and shop catalog in
 * static fields. They are loaded the first time the class is used and written straight back. Each
 * value is stored in PlayerPrefs as a JSON string under the name of its EPlayerPrefEnum member.
 * GetConfigVar falls back to a default whenever a key is absent. Callers change the static fields,
 * then call SaveAllConfig to store them.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace com.syderex.ShootAndDunk
{
	public class ConfigManager : MonoBehaviour
	{
		/// <summary>
		/// Default for lastPlayDateTime when nothing is saved; it is only stored as text here,
		/// never parsed.
		/// </summary>
		private const string START_DATETIME = "01/01/1900 00:00:00";

		public static int bestShootScore;

		public static int bestDunkScore;

		public static int badgesCount;

		public static float soundFxVolume;

		public static float soundBgVolume;

		public static string lastPlayDateTime;

		public static AllShopItems allShopItems;

		public static EPlayerAvatar selectedAvatar;

		public static EBasketballFX selectedFX;

		public static int tutorialShootTime;

		public static int tutorialDunkTime;

		/// <summary>
		/// Runs once, before any static member is first used, so every field is filled before a
		/// caller can read it.
		/// </summary>
		static ConfigManager()
		{
			LoadAllConfig();
		}

		public static void LoadAllConfig()
		{
			bestShootScore = GetConfigVar<int>(EPlayerPrefEnum.BEST_SHOOT_SCORE, 0);
			bestDunkScore = GetConfigVar<int>(EPlayerPrefEnum.BEST_DUNK_SCORE, 0);
			badgesCount = GetConfigVar<int>(EPlayerPrefEnum.BADGES_COUNT, 0);
			soundFxVolume = GetConfigVar<float>(EPlayerPrefEnum.SOUNDFX_VOLUME, 0.8f);
			soundBgVolume = GetConfigVar<float>(EPlayerPrefEnum.SOUNDBG_VOLUME, 0.25f);
			lastPlayDateTime = GetConfigVar<string>(EPlayerPrefEnum.LAST_PLAY_DATETIME, START_DATETIME);
			selectedAvatar = GetConfigVar<EPlayerAvatar>(EPlayerPrefEnum.SELECTED_AVATAR, EPlayerAvatar.AvatarBasketBoy);
			selectedFX = GetConfigVar<EBasketballFX>(EPlayerPrefEnum.SELECTED_FX, EBasketballFX.FxNormal);
			tutorialShootTime = GetConfigVar<int>(EPlayerPrefEnum.TUTORIAL_SHOOT_TIME, 0);
			tutorialDunkTime = GetConfigVar<int>(EPlayerPrefEnum.TUTORIAL_DUNK_TIME, 0);

			// A saved catalog is used as is, so entries added to the default list below reach only
			// players who have no ALL_SHOP_ITEMS key yet.
			if (HasKey(EPlayerPrefEnum.ALL_SHOP_ITEMS))
				allShopItems = LoadAndDeserialize<AllShopItems>(EPlayerPrefEnum.ALL_SHOP_ITEMS);
			else
			{
				// Default catalog: the first avatar and the first ball effect are unlocked at
				// price 0, and every other item is locked at 100.
				allShopItems = new AllShopItems();

				allShopItems.allShopItemAvatar.Add(new ShopItemAvatar(EPlayerAvatar.AvatarBasketBoy, true, 0));
				allShopItems.allShopItemAvatar.Add(new ShopItemAvatar(EPlayerAvatar.AvatarChinaGirl, false, 100));
                allShopItems.allShopItemAvatar.Add(new ShopItemAvatar(EPlayerAvatar.AvatarCrocodile, false, 100));
				allShopItems.allShopItemAvatar.Add(new ShopItemAvatar(EPlayerAvatar.AvatarAlien, false, 100));
				allShopItems.allShopItemAvatar.Add(new ShopItemAvatar(EPlayerAvatar.AvatarCowBoy, false, 100));
				allShopItems.allShopItemAvatar.Add(new ShopItemAvatar(EPlayerAvatar.AvatarIndian, false, 100));
                allShopItems.allShopItemAvatar.Add(new ShopItemAvatar(EPlayerAvatar.AvatarNordic, false, 100));
				allShopItems.allShopItemAvatar.Add(new ShopItemAvatar(EPlayerAvatar.AvatarPanda, false, 100));
				allShopItems.allShopItemAvatar.Add(new ShopItemAvatar(EPlayerAvatar.AvatarPersia, false, 100));
				allShopItems.allShopItemAvatar.Add(new ShopItemAvatar(EPlayerAvatar.AvatarWolfman, false, 100));
                allShopItems.allShopItemAvatar.Add(new ShopItemAvatar(EPlayerAvatar.AvatarZombie, false, 100));

				allShopItems.allShopItemBallFX.Add(new ShopItemBallFX(EBasketballFX.FxNormal, true, 0));
				allShopItems.allShopItemBallFX.Add(new ShopItemBallFX(EBasketballFX.FxFire, false, 100));
				allShopItems.allShopItemBallFX.Add(new ShopItemBallFX(EBasketballFX.FxAir, false, 100));
				allShopItems.allShopItemBallFX.Add(new ShopItemBallFX(EBasketballFX.FxFrost, false, 100));
				allShopItems.allShopItemBallFX.Add(new ShopItemBallFX(EBasketballFX.FxWater, false, 100));
				allShopItems.allShopItemBallFX.Add(new ShopItemBallFX(EBasketballFX.FxLife, false, 100));
				allShopItems.allShopItemBallFX.Add(new ShopItemBallFX(EBasketballFX.FxEarth, false, 100));
				allShopItems.allShopItemBallFX.Add(new ShopItemBallFX(EBasketballFX.FxLightning, false, 100));
				allShopItems.allShopItemBallFX.Add(new ShopItemBallFX(EBasketballFX.FxArcane, false, 100));
				allShopItems.allShopItemBallFX.Add(new ShopItemBallFX(EBasketballFX.FxLight, false, 100));
				allShopItems.allShopItemBallFX.Add(new ShopItemBallFX(EBasketballFX.FxShadow, false, 100));
			}

			// Writing everything back at once means every key exists after the first load, so
			// later loads read saved values instead of defaults.
			SaveAllConfig();
		}

		/// <summary>
		/// Overwrites every key with the current static values; a changed field is not stored until
		/// this runs.
		/// </summary>
		public static void SaveAllConfig()
		{
			SaveAndSerialize(EPlayerPrefEnum.BEST_SHOOT_SCORE, bestShootScore);
			SaveAndSerialize(EPlayerPrefEnum.BEST_DUNK_SCORE, bestDunkScore);
			SaveAndSerialize(EPlayerPrefEnum.BADGES_COUNT, badgesCount);

			SaveAndSerialize(EPlayerPrefEnum.SOUNDFX_VOLUME, soundFxVolume);
            SaveAndSerialize(EPlayerPrefEnum.SOUNDBG_VOLUME, soundBgVolume);
			SaveAndSerialize(EPlayerPrefEnum.LAST_PLAY_DATETIME, lastPlayDateTime);
            SaveAndSerialize(EPlayerPrefEnum.ALL_SHOP_ITEMS, allShopItems);
			// Unless JSON default settings add an enum converter, Newtonsoft writes enums as
			// numbers, so reordering EPlayerAvatar or EBasketballFX members changes what saved
			// selections mean.
			SaveAndSerialize(EPlayerPrefEnum.SELECTED_AVATAR, selectedAvatar);
			SaveAndSerialize(EPlayerPrefEnum.SELECTED_FX, selectedFX);
			SaveAndSerialize(EPlayerPrefEnum.TUTORIAL_SHOOT_TIME, tutorialShootTime);
            SaveAndSerialize(EPlayerPrefEnum.TUTORIAL_DUNK_TIME, tutorialDunkTime);
		}

		/// <summary>
		/// A missing key returns defVal; a present key is parsed as JSON for T, e.g. stored text
		/// "0.8" gives 0.8f.
		/// </summary>
		private static T GetConfigVar<T>(EPlayerPrefEnum prefEnum, T defVal = default(T))
		{
			T retVal;

			if (HasKey(prefEnum))
				retVal = LoadAndDeserialize<T>(prefEnum);
			else
				retVal = defVal;

			return retVal;
		}

		/// <summary>
		/// Returns the enum member name, e.g. "AvatarBasketBoy" with the default selection.
		/// </summary>
		public static string GetSelectedAvatarName()
		{
			return selectedAvatar.ToString();
		}

		public static string GetSelectedFxName()
		{
			return selectedFX.ToString();
		}

		/// <summary>
		/// The key is the enum member name and the value is JSON text, so a string value is stored
		/// wrapped in quotes.
		/// </summary>
		public static void SaveAndSerialize(EPlayerPrefEnum pref, object value)
		{
			setString(pref.ToString(), JsonConvert.SerializeObject(value));
		}

		/// <summary>
		/// The stored text must be valid JSON for T, as written by SaveAndSerialize.
		/// </summary>
		public static T LoadAndDeserialize<T>(EPlayerPrefEnum pref)
		{
			string val = getString(pref.ToString());

			return JsonConvert.DeserializeObject<T>(val);
		}

		private static string getString(string key)
		{
			return PlayerPrefs.GetString(key);
		}

		private static void setString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}

		/// <summary>
		/// Uses the same enum-name key as SaveAndSerialize, so it tells whether a value was ever
		/// saved.
		/// </summary>
		internal static bool HasKey(EPlayerPrefEnum key)
		{
			return PlayerPrefs.HasKey(key.ToString());
		}
	}
}
