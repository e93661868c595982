/*
 * Drives the store: it lists items with lock state and price, refuses a locked item when medals
 * are short, and buys with the dev button's medals through a confirmation dialog. Tests check that
 * the unlock, the selection and the medal count are saved. Dialogs are answered with the "ok" and
 * "cancel" commands, and KM3rdSDKManager.dialogMessage holds the last message shown.
 */
using System.Linq;
using com.syderex.ShootAndDunk;
using UnityEngine;
using Xunit;

public class StoreTests
{
    [Fact]
    public void AnAvatarIsUnlockedWithMedalsSelectedAndKeptAfterARestart()
    {
        Game.Start();
        Game.Run("click GameUIController.ShowMenuStore");
        string screen = Game.Run("show");
        // "[x]" marks the selected item and "locked" a locked one; the newline proves the free
        // default carries no "locked".
        Assert.Contains("[x] AvatarBasketBoy price 0\n", screen);
        Assert.Contains("[ ] AvatarZombie price 100 locked", screen);
        Assert.Contains("[x] FxNormal price 0\n", screen);
        Assert.Contains("[ ] FxShadow price 100 locked", screen);
        Assert.Equal(11, GameObject.Find("ShopAvatars").transform.childCount);
        Assert.Equal(11, GameObject.Find("ShopBallFX").transform.childCount);

        // ShopAvatars/2 is AvatarCrocodile, priced 100, which a fresh run with no medals cannot
        // afford.
        Game.Run("tap ShopAvatars/2");
        Assert.Equal("You Have Not Enough Gold Medals!", KM3rdSDKManager.Instance.dialogMessage);
        Assert.Contains("[ ] AvatarCrocodile price 100 locked", Game.Run("show"));
        // Dismissing the not-enough-medals message switches the store to the badges tab.
        Game.Run("ok");
        Assert.Contains("[x] TabBadges", Game.Run("show"));

        // With medals added, cancelling the dialog must leave the avatar locked and the medals
        // unspent.
        Game.Run("click GameUIController.Btn_DEV_AddMoney", "tap ShopAvatars/2", "cancel", "wait 0.1");
        Assert.Contains("[ ] AvatarCrocodile price 100 locked", Game.Run("show"));
        // Two oks complete the purchase. The avatar is then unlocked, selected and worn by the
        // player, and its price of 100 leaves 0 medals.
        Game.Run("tap ShopAvatars/2", "ok", "ok", "wait 0.1");
        screen = Game.Run("show");
        Assert.Contains("[x] AvatarCrocodile price 100\n", screen);
        Assert.Contains("_Menu_Store/LblBadges: 0", screen);
        Assert.Contains("player: AvatarCrocodile(Clone)", screen);
        Assert.Equal(0, Game.Controller.badgesCount);

        // The unlock and the emptied medal count both survive a restart that keeps saves.
        Game.Start(keepSaves: true);
        Game.Run("click GameUIController.ShowMenuStore");
        screen = Game.Run("show");
        Assert.Contains("[x] AvatarCrocodile price 100\n", screen);
        Assert.Contains("_Menu_Store/LblBadges: 0", screen);
    }

    [Fact]
    public void AnUnlockedItemIsSelectedAndTheNewPlayerCarriesItsEffect()
    {
        Game.Start();
        // FxFire is unlocked through ConfigManager and saved before the restart, so a single tap
        // selects it without any purchase dialog.
        ConfigManager.allShopItems.allShopItemBallFX[1].isUnLocked = true;
        ConfigManager.SaveAllConfig();
        Game.Start(keepSaves: true);
        Game.Run("click GameUIController.ShowMenuStore", "tap ShopBallFX/1", "wait 0.1");
        Assert.Contains("[x] FxFire price 100\n", Game.Run("show"));
        Assert.Equal(EBasketballFX.FxFire, ConfigManager.selectedFX);
        // The selection is saved as the enum's index, written as the string "1".
        Assert.Equal("1", PlayerPrefs.GetString("SELECTED_FX"));

        Game.Play("BtnPlayDunk");
        // The player built for the next game carries the selected effect as a child named
        // "FxFire(Clone)".
        Assert.Contains(Game.Player.transform.Cast<Transform>(), t => t.name == "FxFire(Clone)");
    }

    [Fact]
    public void AnItemCostingExactlyTheMedalsHeldUnlocksAndTheUnlockIsSaved()
    {
        Game.Start();
        // The dev medals exactly cover ShopBallFX/4, so buying it leaves 0, and the next item must
        // then be refused.
        Game.Run("click GameUIController.ShowMenuStore", "click GameUIController.Btn_DEV_AddMoney", "tap ShopBallFX/4", "ok", "ok");
        Assert.Equal(0, Game.Controller.badgesCount);
        Game.Run("tap ShopBallFX/5");
        Assert.Equal("You Have Not Enough Gold Medals!", KM3rdSDKManager.Instance.dialogMessage);

        Game.Run("ok");
        // Reloading from PlayerPrefs shows that the unlock, the new selection of FxWater and the
        // zero count were all saved by the purchase.
        ConfigManager.LoadAllConfig();
        Assert.True(ConfigManager.allShopItems.allShopItemBallFX[4].isUnLocked);
        Assert.False(ConfigManager.allShopItems.allShopItemBallFX[5].isUnLocked);
        Assert.Equal(EBasketballFX.FxWater, ConfigManager.selectedFX);
        Assert.Equal(0, ConfigManager.badgesCount);
    }

    [Fact]
    public void PopupsOpenAndTheirCloseButtonHidesThemAlsoWhileTimeIsFrozen()
    {
        Game.Start();
        Game.Run("tap BtnShop", "wait 0.1");
        Assert.Contains("popup: ShopPopup", Game.Run("show"));
        Game.Run("tap ShopPopup/BtnClose", "wait 0.6");
        Assert.DoesNotContain("popup: ShopPopup", Game.Run("show"));

        // With time frozen, BtnGold must still open the popup on the Gold tab, and its close
        // button must still hide it.
        Time.timeScale = 0f;
        Game.Run("tap BtnGold");
        string screen = Game.Run("show");
        Assert.Contains("popup: ShopPopup", screen);
        Assert.Contains("GoldGrid", screen);
        Assert.DoesNotContain("ItemGrid", screen);
        Assert.Contains("[x] TabGold", screen);
        Game.Run("tap ShopPopup/BtnClose", "wait 0.6");
        Assert.DoesNotContain("popup: ShopPopup", Game.Run("show"));
    }
}
