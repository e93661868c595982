/*
 * One avatar entry in the shop. Init copies the avatar, lock state and price from a ShopItemAvatar
 * and sets up the lock icon, price label, sprite and toggle. OnClick selects an unlocked avatar.
 * For a locked one it opens a confirm dialog when GameController's medal count covers the price,
 * or otherwise a not-enough dialog that leads to the badge store. UnlockThisAvatar, the confirm
 * callback, charges the price, marks the shop entry unlocked, selects the avatar, saves and
 * refreshes the UI.
 */
using UnityEngine;

namespace com.syderex.ShootAndDunk
{
    public class UIItemAvatar : MonoBehaviour
    {

        public EPlayerAvatar playerAvatar;
        public bool isUnLocked;
        public int price;

        public UISprite spriteAvatar;
        public UILabel  lblPrice;
        public GameObject  lockObj;

        public void Init(ShopItemAvatar item_avatar)
        {
            playerAvatar = item_avatar.playerAvatar;
            isUnLocked = item_avatar.isUnLocked;
            price = item_avatar.price;

            //init toggle
            if (ConfigManager.selectedAvatar == playerAvatar)
            {
                // Init only turns the toggle on for the current selection and leaves other
                // entries' toggles as they are.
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
            spriteAvatar.spriteName = playerAvatar.ToString();
            spriteAvatar.MakePixelPerfect();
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
                                "Are You Sure To Unlock This Character With " + price + " Gold Medals?",
                                UnlockThisAvatar);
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
                ConfigManager.selectedAvatar = playerAvatar;
                ConfigManager.SaveAllConfig();
                GameController.Instance.UpdateSelectedPlayer();
            }


        }


        // Update is called once per frame
        void Update()
        {
            // Each frame the toggle is set on again for the selected unlocked avatar.
            if ( isUnLocked && playerAvatar == ConfigManager.selectedAvatar)
            {
                GetComponent<UIToggle>().Set(true); 
            }
        }

        /// <summary>
        /// If no shop entry matches this avatar, nothing is charged or changed.
        /// </summary>
        void UnlockThisAvatar()
        {
            //替换人物头像.
            ShopItemAvatar tmpAvatarItem = ConfigManager.allShopItems.allShopItemAvatar.Find(x => x.playerAvatar == playerAvatar);
            if (tmpAvatarItem != null)
            {
                isUnLocked = true;
                lockObj.SetActive(false);

                // Marks the entry in ConfigManager's shop list, not only this UI item, before
                // SaveAllConfig runs.
                tmpAvatarItem.isUnLocked = isUnLocked;

                // The medal count in ConfigManager is charged, then copied to GameController,
                // which OnClick checks and the labels show.
                ConfigManager.badgesCount -= price;
                GameController.Instance.badgesCount = ConfigManager.badgesCount;
                ConfigManager.selectedAvatar = playerAvatar;
                ConfigManager.SaveAllConfig();
                KM3rdSDKManager.Instance.PopUpDialog(EKMDialogType.OK,
                            "Unlock Character Succeed!!!",
                            null);

                // Refreshes the on-screen numbers after the charge.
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
