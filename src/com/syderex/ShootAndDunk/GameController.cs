/*
 * Runs a side-scrolling basketball round in two modes, shoot and dunk, as a finite state machine
 * with Menu, Playing and GameOver states. Start prepares the globals, the state machine and the
 * player avatar. StartGame resets the round, clears old objects and spawns two platforms. Each
 * basket (BasketballThrowIn or BasketballDunkIn) adds a point, retires the oldest platform, spawns
 * a new one further right and sends the player toward the next spot. After these calls
 * lastBasketPlatfrom and curBasketPlatfrom are reassigned to the first two list entries. GameOver
 * saves the best score and badges, then freezes time after a short delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using com.syderex.lib.FSM;

namespace com.syderex.ShootAndDunk
{
    public class GameController : FSMBehaviour
    {
        /// <summary>
        /// The state machine holds these values; curState reads them back.
        /// </summary>
        public enum EStates
        {
            Menu,
            Playing,
            GameOver,
        }

        private static GameController instance;

        public EGameType gameType;

        public Player player;
        public FollowCamera followCamera;
        /// <summary>
        /// Holds the x position of the most recently spawned platform. StartGame resets it to 0,
        /// and every platform after the first adds its gap.
        /// </summary>
        public float maxDistance;
        public int score;
        /// <summary>
        /// Loaded from ConfigManager in Start and StartGame and raised for each basket scored while
        /// a badge is held. It is written back to ConfigManager only in GameOver.
        /// </summary>
        public int badgesCount;

        public BasketPlatform basketPlatformPrefab;
        public GameObject bridgePrefab;
        public GameObject badgePrefab;
        public GameObject hudTextPrefab;

        public List<BasketPlatform> basketPlatformList;
        /// <summary>
        /// HitBadge sets this. The next basket counts it, and its tween later clears it through
        /// RemoveOldBadge. CreateBadge and a shoot-mode miss also clear it.
        /// </summary>
        public GameObject hittedBadge;

        /// <summary>
        /// lastBasketPlatfrom is the platform the player stands on. curBasketPlatfrom is the next
        /// one, which in dunk mode is the player's destination.
        /// </summary>
        private BasketPlatform lastBasketPlatfrom;
        private BasketPlatform curBasketPlatfrom;
        private Vector3 playerMoveToPos;

        private float bridgeScaleX;

        /// <summary>
        /// RemovePlatform only moves retired platforms here, so they stay in the scene until the
        /// next StartGame destroys them.
        /// </summary>
        public List<GameObject> removeObjPool;

        public bool hasShowedTutorial;
        /// <summary>
        /// Shoot mode ends the game on the second miss in a row. Every basket and every StartGame
        /// resets this to 2.
        /// </summary>
        int shootLives = 2;

        bool hasCreatedBridgeForDunk;

        Vector3 PLAYER_START_POS_SHOOT = new Vector3(0.8f, 0f, 0f);
        Vector3 PLAYER_START_POS_DUNK = new Vector3(0f, 0f, 0f);

        public static GameController Instance
        {
            get
            {
                // Finds the scene object on first use and caches it. If none exists, it logs an
                // error and returns null.
                if (instance == null)
                {
                    instance = (GameController)FindObjectOfType(typeof(GameController));
                }

                if (!instance)
                {
                    Debug.LogError("GameController could not find himself!");
                }

                return instance;
            }
        }

        public bool isPlaying
        {
            get
            {
                if (curState != EStates.Playing)
                {
                    return false;
                }

                return true;
            }
        }
        private EStates curState
        {
            get { return (EStates)FSMGetState(); }
        }

        void Awake()
        {
            // Safe mode makes DOTween skip tweens whose targets were destroyed instead of
            // throwing, for example when StartGame destroys platforms while a bridge or badge
            // tween is still running.
            DOTween.useSafeMode = true;
        }

		private int platformCount;
        // Use this for initialization
        private void Start()
        {
	        GlobalManager.Init();
            // FSMInit must run before FSMChangeState and before curState casts the stored state
            // back to EStates.
            FSMInit<EStates>();
            FSMChangeState(EStates.Menu);
            Instance.badgesCount = ConfigManager.badgesCount;
            GameUIController.Instance.UpdateUINumbers();

            UpdateSelectedPlayer();
        }

        public void UpdateSelectedPlayer()
        {
            // 删除原有的用户
            if (player != null)
            {
                // Destroy only takes effect at the end of the frame, so the reference is cleared
                // at once to keep later code off the old avatar.
                Destroy(player.gameObject);
                player = null;
            }

            // Loads the prefab for the selected avatar by name from Resources and spawns it 5
            // units above the origin. StartGame later moves it to the start position.
            GameObject playerGameObj = (GameObject.Instantiate(
                Resources.Load("_Prefabs/Players/" + ConfigManager.GetSelectedAvatarName())
                , new Vector3(0f, 5f, 0f)
                , Quaternion.identity)) as GameObject;

            player = playerGameObj.GetComponent<Player>();

            followCamera.targetGameObject = playerGameObj;
        }

        public void StartGame()
        {
            FSMChangeState(EStates.Playing);
            // GameMenu and WaitForTimeScale set the time scale to 0, so it is restored here.
            Time.timeScale = 1;

            // 如果是教程，则暂停游戏
            hasShowedTutorial = false;
            // On the first round ever in a mode, this only pauses time, shows the tutorial and
            // saves the raised counter, then returns. The reset below does not run on that call,
            // although the state is already Playing.
            if (gameType == EGameType.SHOOT)
            {
                if (ConfigManager.tutorialShootTime == 0)
                {
                    hasShowedTutorial = true;
                    Time.timeScale = 0f;
                    GameUIController.Instance.ShowTutorial();
                    ConfigManager.tutorialShootTime++;
                    ConfigManager.SaveAllConfig();
                    return;
                }
            }
            else if (gameType == EGameType.DUNK)
            {
                //重金投篮游戏
                if (ConfigManager.tutorialDunkTime == 0)
                {
                    hasShowedTutorial = true;
                    Time.timeScale = 0f;
                    GameUIController.Instance.ShowTutorial();
                    ConfigManager.tutorialDunkTime++;
                    ConfigManager.SaveAllConfig();
                    return;
                }
            }

            maxDistance = 0;
            platformCount = 0;
            score = 0;
            shootLives = 2;
            hasCreatedBridgeForDunk = false;

            badgesCount = ConfigManager.badgesCount;
            followCamera.ResetPosition();
            GameUIController.Instance.UpdateUINumbers();

            // remove garbage obj
            foreach (GameObject t in removeObjPool)
            {
                if (t)
                {
                    Destroy(t, 0f);
                }
            }

            removeObjPool.Clear();

            // remove
            foreach (BasketPlatform platform in basketPlatformList)
            {
                if (platform.gameObject)
                {
                    Destroy(platform.gameObject);
                }
            }

            basketPlatformList.Clear();

            //初始创建2个篮筐
            for (int i = 0; i < 2; i++)
            {
                GenerateOneBasketPlatform();
            }

            lastBasketPlatfrom = basketPlatformList[0];
            curBasketPlatfrom = basketPlatformList[1];

            if (gameType == EGameType.SHOOT)
            {
                player.transform.position = PLAYER_START_POS_SHOOT;
                player.SetTargetPos(PLAYER_START_POS_SHOOT);
                followCamera.isFocusTarget = true;
            }
            else if (gameType == EGameType.DUNK)
            {
                player.transform.position = PLAYER_START_POS_DUNK;
                player.SetTargetPos(PLAYER_START_POS_DUNK);
                // Overrides the start target with the second platform's x, so the dunk player
                // heads there at once.
                PlayerSetNewTargetPos();
                followCamera.isFocusTarget = true;
            }

            player.StartNewRound();
            KMADManager.Instance.InitAD();
        }

        public void CreateHUDText(Transform target)
        {
            NGUITools.AddChild(target.gameObject, hudTextPrefab);
        }

        public void CreateBridgeForShoot()
        {
            // The bridge starts at the right edge of the last platform and stretches to five times
            // the gap. For example, with rightPoint.x = 12 and leftPoint.x = 20 the gap is 8, so
            // it tweens to scale 40 over 1.2 seconds.
            GameObject bridgeGameObj = Instantiate(bridgePrefab, lastBasketPlatfrom.rightPoint, Quaternion.identity);

            bridgeScaleX = (curBasketPlatfrom.leftPoint.x -
                            lastBasketPlatfrom.rightPoint.x);

            bridgeGameObj.transform.DOScaleX(bridgeScaleX * 5f, 1.2f);
            // Parenting to the platform means the bridge is destroyed along with it.
            bridgeGameObj.transform.parent = lastBasketPlatfrom.transform;

            SoundController.Instance.PlaySound(ESoundFX.Bridge);
        }

        private void PlayerSetNewTargetPos()
        {
            if (gameType == EGameType.SHOOT)
            {
                // The shooter stands the same way on every platform as at the start.
                playerMoveToPos = new Vector3(lastBasketPlatfrom.transform.position.x + PLAYER_START_POS_SHOOT.x, 0f, 0f);
            }
            else if (gameType == EGameType.DUNK)
            {
                playerMoveToPos = new Vector3(curBasketPlatfrom.transform.position.x, 0f, 0f);
            }

            player.SetTargetPos(playerMoveToPos);
        }

        private void RemovePlatform(int idx)
        {
            removeObjPool.Add(basketPlatformList[idx].gameObject);
            basketPlatformList.Remove(basketPlatformList[idx]);
        }

        /// <summary>
        /// The order matters here. The bridge is built first, while the two platform fields still
        /// point at the old pair. Removing index 0 then shifts the old current platform into index
        /// 0, and the new platform takes index 1.
        /// </summary>
        public void BasketballThrowIn()
        {
            //投篮进了
            SoundController.Instance.PlaySound(ESoundFX.Goal);

            ++score;

            if (hittedBadge != null)
            {
                // The held badge flies to a point above the target platform's right edge over 1
                // second, snapping to whole units. When it finishes, RemoveOldBadge clears the
                // reference.
                hittedBadge.transform.DOMove(new Vector3(curBasketPlatfrom.rightPoint.x + 2.0f, curBasketPlatfrom.rightPoint.y + 40.0f, 0), 1.0f, true).OnComplete(RemoveOldBadge);
                ++badgesCount;
            }

            GameUIController.Instance.UpdateUINumbers();

            CreateBridgeForShoot();

            RemovePlatform(0);
            GenerateOneBasketPlatform();

            lastBasketPlatfrom = basketPlatformList[0];
            curBasketPlatfrom = basketPlatformList[1];

            PlayerSetNewTargetPos();

            shootLives = 2;
        }

        /// <summary>
        /// No bridge is built here because GenerateOneBasketPlatform already gives each dunk
        /// platform its own bridge.
        /// </summary>
        public void BasketballDunkIn()
        {
            Debug.Log("======  Basketball Dunk In....");
            //重金投篮进了
            SoundController.Instance.PlaySound(ESoundFX.DunkSuccess);

            ++score;

            if (hittedBadge != null)
            {
                hittedBadge.transform.DOMove(new Vector3(curBasketPlatfrom.rightPoint.x + 2.0f, curBasketPlatfrom.rightPoint.y + 40.0f, 0), 1.0f, true).OnComplete(RemoveOldBadge);
                ++badgesCount;
            }

            GameUIController.Instance.UpdateUINumbers();

            RemovePlatform(0);
            GenerateOneBasketPlatform();

            hasCreatedBridgeForDunk = false;

            lastBasketPlatfrom = basketPlatformList[0];
            curBasketPlatfrom = basketPlatformList[1];

            PlayerSetNewTargetPos();
        }

        public void GameMenu()
        {
            // Freezes the game until StartGame sets the time scale back to 1.
            Time.timeScale = 0;

            FSMChangeState(EStates.Menu);
        }

        public void HideCurBasketObj()
        {
            // SendMessage calls HideBasketObj by name on the components of the last platform, not
            // the current one.
            lastBasketPlatfrom.SendMessage("HideBasketObj");
        }

        public void HitBadge(GameObject badgeObj)
        {
            hittedBadge = badgeObj;
        }

        private void GenerateOneBasketPlatform()
	    {
		    float platformDistanceX = 0;
		    int offsetY = 0;
		
		    if (gameType == EGameType.SHOOT)
			{
				// Random.Range with int arguments leaves out the maximum. The gap is therefore 15
				// to 27 halved, giving 7.5 to 13.5, and the basket height offset is -6 to 4. Dunk
				// mode uses a fixed gap of 12.5 and an offset of -3 to 2.
				platformDistanceX = Random.Range (15, 28) / 2.0f;   
				offsetY = Random.Range (-6, 5);
				
			}
			else if (gameType == EGameType.DUNK)
			{
				platformDistanceX = 12.5f;
				offsetY = Random.Range (-3, 3);
			}
		
		    if (basketPlatformList.Count > 0)
		    {
			    maxDistance += platformDistanceX;
		    }
		
		    // Every platform base sits at y = -10, and only its basket is moved by offsetY.
		    BasketPlatform platform = Instantiate (basketPlatformPrefab, new Vector3 (maxDistance, -10, 0), Quaternion.identity);
		    platform.name = "== Platform_" + platformCount;
		    platformCount ++;
		    platform.basketObj.transform.position += new Vector3 (0f, offsetY, 0f);
		
		    basketPlatformList.Add (platform);
		
		    if (gameType == EGameType.DUNK)
		    {
			    //重金投篮游戏创建连接横杆
			    GameObject bridgeGameObj = Instantiate (bridgePrefab, platform.rightPoint, Quaternion.identity);
			    bridgeGameObj.transform.parent = platform.transform;
			
			    // Sets the bridge's x scale to the gap times 0.8 to 3.5, which gives 10 to 43.75
			    // for a gap of 12.5. The first platform instead gets 12.5 × 3 = 37.5.
			    bridgeScaleX = platformDistanceX * Random.Range (8, 36) / 10f;
			
			    if (basketPlatformList.Count == 1)
			    {
				    //如果是初始的第一块篮板
				    bridgeScaleX = platformDistanceX * 3;
			    }
			
			    bridgeGameObj.transform.DOScale (new Vector3(bridgeScaleX, 50.0f, 1.0f), 0.2f);
			
			    hasCreatedBridgeForDunk = true;
			
			    //如果是重金投篮，一定几率随机移动
			    if (gameType == EGameType.DUNK && Instance.score >= 1)
			    {
				
				    float targetPosX = 0.0f;
				    float targetPosY = 0.0f;
				    float duration = 0.0f;
				
				    if (Random.Range(0, 10) > 3)
				    {
					    targetPosY = Random.Range(5, 10 + Instance.score) / 10.0f;
					    duration = Random.Range(8, 30) / 10.0f;
				    }
				    else
				    {
					    targetPosX = Random.Range(10, 40)/10.0f;
					    duration = Random.Range(12, 30) / 10.0f;
				    }
				    // Moving the basket back by the offset first means the endless yoyo runs
				    // between that shifted point and its original position.
				    platform.basketObj.transform.position += new Vector3(- targetPosX, - targetPosY, 0f);
				
				    platform.basketObj.transform.DOMove((platform.basketObj.transform.position + new Vector3(targetPosX, targetPosY, 0f)), duration).SetLoops(-1, LoopType.Yoyo);
			    }
		    }
	    }

        public void CreateBadge()
        {
            Vector3 targetPos = Vector3.zero;

            if (gameType == EGameType.SHOOT)
            {
                // Rolls of 6 to 9 return early, so a shoot badge appears four times in ten. In
                // dunk mode, rolls of 4 to 9 return, so a badge appears four times in ten as well.
                // Either way the badge is placed left of the target platform's left edge.
                if (Random.Range(0, 10) > 5)
                {
                    return;
                }

                targetPos.x = curBasketPlatfrom.leftPoint.x - Random.Range(10, 60)/10.0f;
                targetPos.y = curBasketPlatfrom.basketObj.transform.position.y + Random.Range(0, 60)/10.0f;
            }
            else if(gameType == EGameType.DUNK)
            {
                if (Random.Range(0, 10) > 3)
                {
                    return;
                }

                targetPos.x = curBasketPlatfrom.leftPoint.x - Random.Range(12, 60)/10.0f;
                targetPos.y = curBasketPlatfrom.basketObj.transform.position.y + Random.Range(-20, 70)/10.0f;
            }

            GameObject badgeObj = Instantiate(badgePrefab, targetPos, Quaternion.identity);
            // Parenting the badge to the platform removes it along with the platform.
            badgeObj.transform.parent = curBasketPlatfrom.transform;
            // A new badge cancels any earlier hit that was not scored.
            hittedBadge = null;
        }

        private void RemoveOldBadge()
        {
            hittedBadge = null;
        }

        private void OnDrawGizmos()
        {
            // Draws gizmos in the editor only: yellow marks the last platform and red marks the
            // current one.
            Gizmos.color = Color.yellow;
            if (lastBasketPlatfrom)
                Gizmos.DrawSphere(lastBasketPlatfrom.transform.position, 1f);

            Gizmos.color = Color.red;
            if (curBasketPlatfrom)
                Gizmos.DrawSphere(curBasketPlatfrom.transform.position, 1f);
        }

        public void GameOver()
        {
            // Guards against repeated calls once the round has already ended.
            if (curState == EStates.GameOver)
            {
                return;
            }

            // 投篮特殊使用
            if (gameType == EGameType.SHOOT)
            {
                hittedBadge = null;
                // With 2 lives, the first miss drops to 1 and returns, and the second miss drops
                // to 0 and ends the round. The badge is cleared so that a badge hit on a missed
                // shot is never counted.
                --shootLives;

                if (shootLives > 0)
                {
                    return;
                }
            }

            FSMChangeState(EStates.GameOver);

            player.ChangeStateFailed();

            SoundController.Instance.PlaySound(ESoundFX.Failed);
            KMADManager.Instance.ShowAD();

            ++GlobalManager.curDeathTime;

            if (gameType == EGameType.SHOOT)
            {
                //投篮，保存最大数值
                if (score > ConfigManager.bestShootScore)
                {
                    ConfigManager.bestShootScore = score;

                    //上传积分信息
                    GameCenterController.Instance.ReportScore("lb.syderex.shoot_and_dunk.shoot_score", score);
                }
            }
            else if (gameType == EGameType.DUNK)
            {
                //重金投篮，保存最大数值
                if (score > ConfigManager.bestDunkScore)
                {
                    ConfigManager.bestDunkScore = score;
                    //上传积分信息
                    GameCenterController.Instance.ReportScore("lb.syderex.shoot_and_dunk.dunk_score", score);

                }
            }

            // Badge totals are saved only here, so badges earned in a round persist only once it
            // ends.
            ConfigManager.badgesCount = badgesCount;
            // 保存配置
            ConfigManager.SaveAllConfig();

            StartCoroutine(WaitForTimeScale());
        }

        private IEnumerator WaitForTimeScale()
        {
            // WaitForSeconds uses scaled time, which is still 1 at this point. The menu shows
            // after 0.5 seconds. Time is frozen after another 0.5 seconds, but only if no new
            // round has begun in the meantime.
            yield return new WaitForSeconds(0.5f);

            GameUIController.Instance.ShowMenuGameOver();

            yield return new WaitForSeconds(0.5f);

            if (curState == EStates.GameOver)
            {
                Time.timeScale = 0;
            }
        }
    }
}
