/*
 * Drives the game's menus. On Start it registers every UIPanel under the menu parent with
 * KMUIWindow, shows the main menu, copies the saved volumes into the sliders and applies them.
 * Button handlers switch windows by name through KMUIWindow.Show, set the game type on
 * GameController, start or leave a game, and pass ad, sharing, leaderboard and purchase requests
 * to their managers. Score and badge labels are filled from GameController and ConfigManager.
 * Store entries are built from ConfigManager's shop lists the first time the store opens and
 * reused after that.
 */
using UnityEngine;

namespace com.syderex.ShootAndDunk
{
    public class GameUIController : MonoBehaviour
    {
        /// <summary>
        /// Cached on the first read of Instance and stays null until that property finds a
        /// GameUIController in the scene.
        /// </summary>
        private static GameUIController instance;
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static GameUIController Instance
        {
            get
            {
                if (instance == null)
                {
                    // The scene is searched only while the cache is empty, so later reads reuse
                    // the found component.
                    instance = (GameUIController)FindObjectOfType(typeof(GameUIController));
                }
                
                // Unity's object truth test is false for a destroyed component as well as for
                // null, so both cases log the error. The reference is returned either way.
                if (!instance)
                {
                    Debug.LogError("GameUIController could not find himself!"); 
                }
                
                return instance;
            }
        }

        /// <summary>
        /// The main menu.  This is the parent object that holds all the UI for the menu.
        /// </summary>
        public Transform menuUIParentObj; // set in editor

        // background control
        public BackgroundController backgroundController; // set in editor

        // ui root object
        public GameObject uiInsParent; // set in editor

        // hud
        public GameObject hudTextPrefab; // set in editor

        // tut
        public GameObject popTutButtons; // set in editor

        // lables
        public UILabel lblScoreTitle; // set in editor
        public UILabel lblScore; // set in editor
        public UILabel lblScoreBadge; // set in editor
        public UILabel lblScoreGameOver; // set in editor
        public UILabel lblScoreBest; // set in editor

        // textures
        public UITexture texTutShoot; // set in editor
        public UITexture texTutDunk; // set in editor

        // sliders
        public UISlider sldSoundFX; // set in editor
        public UISlider sldBGMusic; // set in editor

        // store
        public GameObject UIItemPlayerAvatarPrefab; // set in editor
        public GameObject parentUIItemPlayer; // set in editor
        public GameObject UIItemBallFXPrefab; // set in editor
        public GameObject parentUIItemBallFX; // set in editor
        public UILabel lblScoreBadgeStore; // set in editor
        public UIToggle toggleTabAvatar; // set in editor
        public UIToggle toggleTabBadges; // set in editor

        /// <summary>
        /// Registers all menu panels below the menu parent object.
        /// </summary>
        public void InitAllPanels()
        {
            // Clearing first means a second call rebuilds the registry from the current children
            // instead of keeping panels registered earlier.
            KMUIWindow.allWindows.Clear();
            
            // Only direct children are checked, and children without a UIPanel are skipped.
            foreach (Transform child in menuUIParentObj)
            {
                if (child != null)
                {
                    UIPanel childPanel = child.GetComponent<UIPanel>();
                    if (childPanel != null)
                    {
                        KMUIWindow.Add(childPanel);
                    }
                }
            }
        }

        public void Start()
        {
            // Panels are registered before the first window is shown by name.
            InitAllPanels();

            ShowMenuMain();

            // The sliders are set from the saved volumes, then UpdateSoundVolumes applies the same
            // values to the audio sources.
            sldSoundFX.value = ConfigManager.soundFxVolume;
            sldBGMusic.value = ConfigManager.soundBgVolume;
            
            UpdateSoundVolumes();
            SetRandomBackgroundAndMusic();
        }

        public void SetRandomBackgroundAndMusic()
        {
           
            SoundController.Instance.PlayRandomBgMusic();
        }

        public void ShowMenuGameOver()
        {
            KMUIWindow.Show("_Menu_GameOver");

			// Shows the score just reached and the best score for the mode just played. Any type
			// other than SHOOT shows the dunk best.
			lblScoreGameOver.text = GameController.Instance.score.ToString();
            

			if (GameController.Instance.gameType == EGameType.SHOOT)
			{
                lblScoreBest.text = ConfigManager.bestShootScore.ToString();
			}
			else
			{
                lblScoreBest.text = ConfigManager.bestDunkScore.ToString();
			}

            // The ad is requested after the labels are filled.
            KMADManager.Instance.ShowAD();
        }

        /// <summary>
        /// Updates the UI's numbers.
        /// </summary>
        public void UpdateUINumbers()
        {
			// Only SHOOT and DUNK set the title. Any other game type leaves the previous title
			// text.
			if (GameController.Instance.gameType == EGameType.SHOOT)
			{
				lblScoreTitle.text = "Shoot :";
			}
			else if (GameController.Instance.gameType == EGameType.DUNK)
			{
				lblScoreTitle.text = "Dunk :";
			}

			lblScore.text = GameController.Instance.score.ToString();
			lblScoreBadge.text = GameController.Instance.badgesCount.ToString();

			// The badge count is written to both the in-game label and the store label, so the two
			// agree.
			lblScoreBadgeStore.text = GameController.Instance.badgesCount.ToString();
        }

        /// <summary>
        /// Show tutorial.
        /// </summary>
        public void ShowTutorial()
   		{
			KMUIWindow.Show("_Menu_Tutorial");
			
			// Exactly one tutorial texture is enabled. SHOOT shows the shoot image and every other
			// type shows the dunk image.
			if (GameController.Instance.gameType == EGameType.SHOOT)
			{
				texTutShoot.enabled = true;
				texTutDunk.enabled = false;
			}
			else
			{
				texTutShoot.enabled = false;
				texTutDunk.enabled = true;
			}
		}

        public void ShowMenuMain()
        {
            // show main menu
            KMUIWindow.Show("_Menu_Main");
        }

        public void ShowMenuStore()
        {
            Debug.Log("===== Show Store");

            KMUIWindow.Show("_Menu_Store");

            // Both lists are built before a tab is selected. Each generator returns early once its
            // parent has children, so reopening the store builds nothing new.
            UIGeneratePlayerAvatars();
            UIGenerateBallFX();

            // Selects the avatar tab. ShowMenuStoreBadges does the same steps but selects the
            // badges tab.
            toggleTabAvatar.Set(true);
        }
        public void ShowMenuStoreBadges()
        {
            Debug.Log("===== Show Store");

            KMUIWindow.Show("_Menu_Store");

            UIGeneratePlayerAvatars();
            UIGenerateBallFX();

            toggleTabBadges.Set(true);
        }
		
		/* 
		 * begin of buttons
		 */

        public void BtnPlayShoot()
        {
            Debug.Log("Play Shoot Mode.");
            KMUIWindow.Show("_Menu_Game");
			// The mode is set after ads are initialised and before StartGame, so the game starts
			// in the chosen mode.
			KMADManager.Instance.InitAD();
            GameController.Instance.gameType = EGameType.SHOOT;
            // call start game from here
            GameController.Instance.StartGame();
        }
        public void BtnPlayDunk()
        {
            Debug.Log("Play Dunk Mode.");
            KMUIWindow.Show("_Menu_Game");
            KMADManager.Instance.InitAD();
            GameController.Instance.gameType = EGameType.DUNK;
            // call start game from here
            GameController.Instance.StartGame();
        }

        public void BtnRestart()
        {
            // Keeps the current game type. Unlike the play buttons, it picks new music and does
            // not initialise ads.
            KMUIWindow.Show("_Menu_Game");
            
            SetRandomBackgroundAndMusic();
            
            GameController.Instance.StartGame();
        }

        public void BtnBackToMenu()
        {
            // Shows an ad and changes the music, then returns the GameController to its menu state
            // and shows the main menu. GlobalManager.isBackFromGame is set last.
            KMADManager.Instance.ShowAD();
            
            SetRandomBackgroundAndMusic();
            
            GameController.Instance.GameMenu();
            ShowMenuMain();
			
			GlobalManager.isBackFromGame = true;
        }

        public void BtnShareToSocial()
        {
            Debug.Log("Share to Social.");
            KM3rdSDKManager.Instance.ShareByNative();
        }

        public void BtnGoToLeaderboard()
        {
            Debug.Log("Share to GameCenter.");
			GameCenterController.Instance.ShowLeaderboard();
        }

        public void BtnReateUs()
        {
            Debug.Log("Reat US!!! ");
            // Opens KMGlobalVar.rateURL through the platform's URL handler.
            Application.OpenURL(KMGlobalVar.rateURL);
        }

        public void BtnMoreGames()
        {
            Debug.Log("More Games! ");
            KMADManager.Instance.ShowMoreApps();
        }

        public void BtnTutHowToPlay()
        {
             // Each press instantiates another copy of the tutorial popup prefab as a child of the
             // UI root.
             NGUITools.AddChild(uiInsParent, popTutButtons);
        }

        public void BtnTutLetsPlay()
        {
			// If the tutorial has already been shown, this replays the current mode through the
			// matching play button. Otherwise it returns to the main menu.
			if (GameController.Instance.hasShowedTutorial)
			{
				if (GameController.Instance.gameType == EGameType.SHOOT)
				{
					BtnPlayShoot();
				}
				else
				{
					BtnPlayDunk();
				}
			}
			else 
			{
				ShowMenuMain();
			}
        }

        public void BtnShowSettings()
        {
            KMUIWindow.Show("_Menu_Settings");
        }

        /// <summary>
        /// Mark for UI_Slider_SoundFX
        /// </summary>
        public void Slider_SoundFX_ValueChanged()
        {
            // Each slider change saves the whole config immediately and then applies the new
            // volume.
            ConfigManager.soundFxVolume = sldSoundFX.value;
            ConfigManager.SaveAllConfig();
            UpdateSoundVolumes();
        }

        /// <summary>
        /// Mark for UI_Slider_BGMusic
        /// </summary>
        public void Slider_BGMusic_ValueChanged()
        {
            ConfigManager.soundBgVolume = sldBGMusic.value;
            ConfigManager.SaveAllConfig();
            UpdateSoundVolumes();
        }

        /// <summary>
        /// Update the sound volumes if Settings changed.
        /// </summary>
        private void UpdateSoundVolumes()
        {
			Debug.Log("============= sound bg volume: " + ConfigManager.soundBgVolume);
          
            // The effects volume goes on the AudioSource attached to the SoundController's own
            // object. The music volume goes on the object of its bgAudioSource.
            SoundController.Instance.GetComponent<AudioSource>().volume = ConfigManager.soundFxVolume;
            SoundController.Instance.bgAudioSource.GetComponent<AudioSource>().volume = ConfigManager.soundBgVolume;
        }
        
        /// <summary>
        /// Add 100 badges.
        /// </summary>
        public void Btn_DEV_AddMoney()
        {
            // Adds 100 to the saved badge count and saves it, then copies the total into
            // GameController so the refreshed labels show it.
            ConfigManager.badgesCount += 100;
            ConfigManager.SaveAllConfig();
            GameController.Instance.badgesCount = ConfigManager.badgesCount;
            
            instance.UpdateUINumbers();
        }

        /// <summary>
        /// Store where you can buy avatars and ball FX.
        /// </summary>
        public void UIGeneratePlayerAvatars()
        {
            // generate only once
            if (parentUIItemPlayer.transform.childCount > 0)
            {
                return;
            }
            
            // Creates one entry per avatar in ConfigManager.allShopItems. Each entry is parented
            // under parentUIItemPlayer and given its data, which also makes the childCount check
            // stop later calls.
            foreach (ShopItemAvatar shopItemAvatar in ConfigManager.allShopItems.allShopItemAvatar)
            {
                GameObject UIItemAvatarIns = NGUITools.AddChild(parentUIItemPlayer, UIItemPlayerAvatarPrefab);
                UIItemAvatar uiItem = UIItemAvatarIns.GetComponent<UIItemAvatar>();
                uiItem.Init(shopItemAvatar);
            }
        }
        
        public void UIGenerateBallFX()
        {
            // generate only once
            if (parentUIItemBallFX.transform.childCount > 0)
            {
                return;
            }
            
            // Works the same way for ball effects, parenting each entry under parentUIItemBallFX.
            foreach (ShopItemBallFX shopItem in ConfigManager.allShopItems.allShopItemBallFX)
            {
                GameObject UIItemBallFXIns = NGUITools.AddChild(parentUIItemBallFX, UIItemBallFXPrefab);
                UIItemBallFX uiItem = UIItemBallFXIns.GetComponent<UIItemBallFX>();
                uiItem.Init(shopItem);
            }
        }

        public void BtnIAP_RemoveAD()
        {
            // Each purchase button passes a fixed product identifier to IAPController.DoBuyIAP.
            IAPController.Instance.DoBuyIAP("iap.syderex.shoot_and_dunk.remove_ad");
        }

        public void BtnIAP_BuyBadges50()
        {
            IAPController.Instance.DoBuyIAP("iap.syderex.shoot_and_dunk.goldmedal_50");
        }

        public void BtnIAP_BuyBadges150()
        {
            IAPController.Instance.DoBuyIAP("iap.syderex.shoot_and_dunk.goldmedal_150");
        }

        public void BtnIAP_BuyBadges250()
        {
            IAPController.Instance.DoBuyIAP("iap.syderex.shoot_and_dunk.goldmedal_250");
        }

        public void BtnIAP_BuyBadges500()
        {
            IAPController.Instance.DoBuyIAP("iap.syderex.shoot_and_dunk.goldmedal_500");
        }

        public void BtnIAP_Restore()
        {
            // Asks IAPController to restore earlier purchases.
            IAPController.Instance.DoRestoreIAP();
        }
    }   
}
