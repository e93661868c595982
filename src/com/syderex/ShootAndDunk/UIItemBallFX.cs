/*
 * One ball-effect entry in the shop, working like the avatar entry but on EBasketballFX and
 * ConfigManager.selectedFX. Init fills the lock icon, price label, sprite and toggle from a
 * ShopItemBallFX. OnClick selects an unlocked effect, or for a locked one offers an unlock or the
 * badge store depending on the medal count. UnlockThisBallFX charges the price, marks the shop
 * entry unlocked, selects the effect and saves.
 */
using UnityEngine;

namespace com.syderex.ShootAndDunk
{
    public class UIItemBallFX : MonoBehaviour
    {

        public EBasketballFX  ballFX;
        public bool isUnLocked;
        public int price;

        public UISprite spriteBallFX;
        public UILabel lblPrice;
        public GameObject lockObj;

        public void Init(ShopItemBallFX item_fx)
        {
            ballFX = item_fx.ballFX;
            isUnLocked = item_fx.isUnLocked;
            price = item_fx.price;

            //init toggle
            if (ConfigManager.selectedFX == ballFX)
            {
                GetComponent<UIToggle>().Set(true);
            }

            if (isUnLocked)
            {
                lockObj.SetActive(false);
            }
            else
            {
                lockObj.SetActive(true);
            }

            lblPrice.text = price.ToString();
            // The sprite is looked up by the name of the enum member.
            spriteBallFX.spriteName = ballFX.ToString();
            spriteBallFX.MakePixelPerfect();
        }

        public void OnClick()
        {
            if (!isUnLocked)
            {

                Debug.Log("item is locked. Want to unlock?");
                // Open Unlock Dialog
                if (GameController.Instance.badgesCount >= price)
                {
                    KM3rdSDKManager.Instance.PopUpDialog(EKMDialogType.OKCancel,
                                "Are You Sure To Unlock This Effect With " + price + " Gold Medals?",
                                UnlockThisBallFX);
                }
                else
                {
                    KM3rdSDKManager.Instance.PopUpDialog(EKMDialogType.OK,
                                "You Have Not Enough Gold Medals!",
                                GotoBadgeStore);
                    // Turns the toggle off so that a locked entry does not stay selected.
                    GetComponent<UIToggle>().Set(false);
                }
            }
            else
            {
                Debug.Log("Assign to cur Player.");

                // Replace Current Player.
                ConfigManager.selectedFX = ballFX;
                ConfigManager.SaveAllConfig();
                // Selecting an effect also calls UpdateSelectedPlayer, as choosing an avatar does.
                GameController.Instance.UpdateSelectedPlayer();
            }


        }


        // Update is called once per frame
        void Update()
        {
            // Each frame the toggle is set on again for the selected unlocked effect.
            if (isUnLocked && ballFX == ConfigManager.selectedFX)
            {
                GetComponent<UIToggle>().Set(true);
            }
        }

        void UnlockThisBallFX()
        {
            ShopItemBallFX tmpItem = ConfigManager.allShopItems.allShopItemBallFX.Find(x => x.ballFX == ballFX);
            // If no shop entry matches this effect, nothing is charged or changed.
            if (tmpItem != null)
            {
                isUnLocked = true;
                lockObj.SetActive(false);

                tmpItem.isUnLocked = true;

                // For example, 120 medals minus a price of 50 leaves 70, and that value is then
                // copied to GameController.
                ConfigManager.badgesCount -= price;
                GameController.Instance.badgesCount = ConfigManager.badgesCount ;
                ConfigManager.selectedFX = ballFX;
                ConfigManager.SaveAllConfig();
                KM3rdSDKManager.Instance.PopUpDialog(EKMDialogType.OK,
                            "Unlock Effect Succeed!!!",
                            null);

                GameUIController.Instance.UpdateUINumbers();
                GameController.Instance.UpdateSelectedPlayer();
            }

        }



        void GotoBadgeStore()
        {
            GameUIController.Instance.ShowMenuStoreBadges();
        }

    }
}
