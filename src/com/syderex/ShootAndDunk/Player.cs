/*
 * Drives the basketball player as a finite-state machine for two game types. Awake registers
 * EStates with the FSM base and parks it in None. StartNewRound then begins play in Idle for
 * SHOOT, where holding and releasing the key charges and throws a ball, or in DunkIdle for DUNK,
 * where the player runs, jumps and either dunks or hits the board. Update samples input, ground
 * contact and falling out of the level each frame. The state handlers set moveDirection, forceY
 * and curGravity, and FixedUpdate integrates those values into the transform's movement.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using Newtonsoft.Json;
using com.syderex.lib.FSM;

namespace com.syderex.ShootAndDunk
{
    public class Player : FSMBehaviour
    {
        // Base Throw Force.
        const float THROW_FORCE_BASE 	= 7f;
        /// <summary>
        /// Force added per second while the key is held in PreThrow.
        /// </summary>
        const float THROW_FORCE_EXTRA	= 12f;
        /// <summary>
        /// PreThrow stops adding once throwForce is above this. The check comes before the add, so
        /// the final force can pass 18 by up to one frame's increment.
        /// </summary>
        const float THROW_FORCE_MAX 	= 18f;

        public GameObject	ballPrefab;
        public Transform	throwPoint;
        public GameObject	throwPowerBarPrefab;

        public GameObject   dunkTriggerObj;

        public Animator		curAnimator;
        public Rigidbody2D	curRigidbody;

        public enum EStates 
        {
            None = 0,
            Idle,
            Walking,
            PreThrow,
            Throw,
            DunkIdle,
            DunkRunning,
            DunkJump,
            DunkHit,
            DunkFall,
            BoardHit,
            Failed
        }

        /// <summary>
        /// Copied from the FSM at the start of each Update; FixedUpdate reads this copy rather than
        /// querying the FSM.
        /// </summary>
        EStates curState;
        // Moving Speed
        float walkSpeed = 8f;
        float runSpeed = 9f;
        /// <summary>
        /// Minimum horizontal speed of a dunk jump, passed to CalculateMoveSpeedX.
        /// </summary>
        float dunkXSpeed = 12f;

        /// <summary>
        /// Set by SetTargetPos; the Idle, Walking and dunk handlers compare its x with the player's
        /// x.
        /// </summary>
        Vector3 targetPos = new Vector3(0f, 0f, 0f);
        // Throwing Force
        float throwForce;

        // Bounce Ball.
        float jumpSpeed = 35;
        /// <summary>
        /// While curGravity holds this value, FixedUpdate lowers forceY by curGravity *
        /// gravityForce = 150 units per second.
        /// </summary>
        float GRAVITY = 30f;
        float gravityForce = 5f;
        float jumpAirTime = 3.2f;
        float curGravity;
        float forceY;
        /// <summary>
        /// Upward boost rate while the jump is held. It starts at GRAVITY * jumpAirTime = 96 and
        /// shrinks by 1 for each second the key is held.
        /// </summary>
        float invertGrav;

        /// <summary>
        /// Sampled once per Update so that every handler in a frame sees the same input.
        /// </summary>
        bool curIsKeyPress;
        bool curIsKeyHold;
        bool curIsKeyUp;
        bool curIsGrounded;

        RaycastHit2D rayHitGround;

        Vector3 moveDirection = Vector3.zero;
        // Cur Position.
        Vector3 curPos;
        int      levelLayerMask;

        /** Attached Ball for caching. */
        GameObject attachedBallObj;
        GameObject fxPrefab;
        GameObject bodyFX;
        /// <summary>
        /// DunkIdle uses hasRunned to detect a run that ended without a dunk; DunkFall starts a new
        /// round only if hasJumped and hasDunkIn are both true.
        /// </summary>
        bool hasRunned = false;
        bool hasJumped = false;
        public bool hasDunkIn = false;

        /// <summary>
        /// Throw_Update returns to Idle 3.5 seconds after this time.
        /// </summary>
        float lastThrowTime;
        Transform mTransform;

        GameObject mThrowPowerBar;

		// Use this for initialization
		void Awake () {
            // Bit mask of the "Level" layer, used by the ground raycast in Update.
            levelLayerMask = 1 << LayerMask.NameToLayer("Level");
            FSMInit<EStates>();
            // In None, Update and FixedUpdate return early until StartNewRound picks a playing
            // state.
            FSMChangeState(EStates.None);

            invertGrav = GRAVITY * jumpAirTime;

            // The ball held in hand is the first object named "Basketball" under the player;
            // states show or hide it instead of spawning a ball.
            Transform ballTransform = transform.GetComponentsInChildren<Transform>().FirstOrDefault((t) => t.name == "Basketball");
            attachedBallObj = ballTransform != null ? ballTransform.gameObject : null;
            if (attachedBallObj == null) {
                Debug.LogError("Cannot Find Basketball Object!");
            }

            // The effect prefab depends on the player's configured choice and is reused for thrown
            // balls, dunked balls and the body effect.
            fxPrefab = Resources.Load("_Prefabs/FX/" + ConfigManager.GetSelectedFxName()) as GameObject;

            mTransform = this.gameObject.transform;

            // The power bar is created once, parented to the player above its head, and stays
            // hidden until PreThrow shows it.
            mThrowPowerBar = Instantiate(throwPowerBarPrefab, Vector3.zero, Quaternion.identity);
            mThrowPowerBar.transform.parent = this.transform;
            mThrowPowerBar.transform.localPosition = new Vector3(-0.8f, 2.2f, 0f);

            mThrowPowerBar.SetActive(false);
		}

		void Update()
		{
            //update properties
            curState = FSMGetState();

            if (curState == EStates.None)
            {
                return;
            }

            curIsKeyPress = IsKeyPress();
            curIsKeyHold = IsKeyHold();
            curIsKeyUp = IsKeyUp();

            // The ray starts 0.05 below the pivot and reaches 0.2 further down, so it finds Level
            // ground from about 0.05 to 0.25 below the player.
            rayHitGround = Physics2D.Raycast((Vector2)mTransform.position - Vector2.up * 0.05f, -Vector2.up, 0.2f, levelLayerMask);
            curPos = mTransform.position;
            // Being grounded also requires y <= 0.05, so the floor is taken to be at y = 0.
            curIsGrounded = rayHitGround && curPos.y <= 0.05f;
            // This is checked every frame while the player is below -10.
            if (curPos.y < -10f)
            {
                GameController.Instance.GameOver();
            }

            // After sinking below the floor, the player is snapped back to y = 0 and gravity is
            // switched off.
            if (curPos.y < 0f && curIsGrounded)
            {
                curPos.y = 0f;
                curGravity = 0f;
                mTransform.position = curPos;
            }

            // Running off an edge while in DunkRunning turns gravity on and stops horizontal
            // motion.
            if (!curIsGrounded && curState == EStates.DunkRunning)
            {
                curGravity = GRAVITY;
                moveDirection.x = 0f;
            }
		}

        /// <summary>
        /// Inside FixedUpdate, Time.deltaTime returns the fixed step. With a 0.02 s step and
        /// gravity on, forceY drops by 30 * 0.02 * 5 = 3 per step.
        /// </summary>
        void FixedUpdate()
        {
            // Idle applies no motion at all, so the player stays where it is.
            if (curState == EStates.None || curState == EStates.Idle)
            {
                return;
            }
            //Grav bouncing down 
            forceY -= curGravity * Time.deltaTime * gravityForce;
            moveDirection.y = forceY;

            // In SHOOT mode the player never moves vertically, whatever forceY holds.
            if (GameController.Instance.gameType == EGameType.SHOOT)
            {
                moveDirection.y = 0;
            }

            mTransform.Translate(moveDirection * Time.deltaTime);
        }

        /***
         * Callback of Start new Round
         */
        public void StartNewRound()
        {
            // Clears vertical motion so that a new round starts at rest.
            forceY = 0f;
            curGravity = 0f;
            if (GameController.Instance.gameType == EGameType.SHOOT)
            {
                FSMChangeState(EStates.Idle);
            }
            else if (GameController.Instance.gameType == EGameType.DUNK)
            {
                hasRunned = false;
                hasJumped = false;
                hasDunkIn = false;
                dunkTriggerObj.GetComponent<Collider2D>().enabled = true;
                FSMChangeState(EStates.DunkIdle);
                // The body effect is created only once and then kept; BoardHit_Enter destroys it,
                // so the next DUNK round creates it again.
                if (bodyFX == null)
                {
                    bodyFX = Instantiate(fxPrefab, mTransform.position + new Vector3(0f, 1f, 0f), Quaternion.identity);
                    bodyFX.transform.parent = mTransform;
                }
            }
            // Every round spawns a badge and turns camera focus back on; DunkRunning_Enter turns
            // the focus off.
            GameController.Instance.CreateBadge();

            GameController.Instance.followCamera.isFocusTarget = true;
        }

        public void ChangeStateFailed()
        {
            FSMChangeState(EStates.Failed);
        }

        public void SetTargetPos(Vector3 target_pos)
        {
            targetPos = target_pos;
        }

        /**
         * Throw a ball.
         * 
         * Create a ball and give it a velocity.
         * 
         */
        public void ThrowABall()
        {
            // Create a Ball.
            GameObject ball = Instantiate(ballPrefab, this.throwPoint.position, Quaternion.identity);
            // Throw ball with velocity 
            ball.GetComponent<Rigidbody2D>().velocity = new Vector2(throwForce * 0.5f, throwForce * 1.7f);

            // The force stays at zero until PreThrow_Enter sets it back to the base.
            throwForce = 0f;

            GameObject fx = Instantiate(fxPrefab, ball.transform.position + new Vector3(0f, 0f, -1f), Quaternion.identity);
            fx.transform.parent = ball.transform;

            // Every spawned ball is added to GameController's removeObjPool list.
            GameController.Instance.removeObjPool.Add(ball);
        }

        /**
         * Dunk a ball.
         * 
         */
        public GameObject DunkABall(Vector3 pos)
        {
            // Create a Ball.
            attachedBallObj.SetActive(false);
            // Setting hasDunkIn here makes HitBoard ignore any later board contact in this round.
            hasDunkIn = true;
            // Disabling the trigger stops a second dunk in the same round; StartNewRound enables
            // it again.
            dunkTriggerObj.GetComponent<Collider2D>().enabled = false;

            GameObject ball = Instantiate(ballPrefab, pos, Quaternion.identity);


            GameObject fx = Instantiate(fxPrefab, ball.transform.position + new Vector3(0f, 0f, -1f), Quaternion.identity);
            fx.transform.parent = ball.transform;
            

            FSMChangeState(EStates.DunkHit);
            GameController.Instance.removeObjPool.Add(ball);

            return ball;
        }

        /// <summary>
        /// Spawns a ball at the player that flies back up and to the left, used when the board is
        /// hit.
        /// </summary>
        void GenerateABonoceBall()
        {
            // Create a Ball.
            GameObject ball = Instantiate(ballPrefab, mTransform.position, Quaternion.identity);
            // Throw ball with velocity.
            ball.GetComponent<Rigidbody2D>().velocity = new Vector2(-5f, 10f);

            GameController.Instance.removeObjPool.Add(ball);
        }

        /**
         * When player hit a board.
         */
        public void HitBoard()
        {
            // After a dunk, a board contact neither spawns a ball nor fails the round.
            if (hasDunkIn)
                return;
            GenerateABonoceBall();
            FSMChangeState(EStates.BoardHit);
        }

        /// <summary>
        /// Pressed this frame, using either the "Jump" button or the left mouse button; the next
        /// two helpers check the same pair for held and released.
        /// </summary>
        private bool IsKeyPress()
        {
            if (Input.GetButtonDown("Jump") || Input.GetMouseButtonDown(0))
            {
                return true;
            }
            return false;
        }
		
        private bool IsKeyHold()
        {
            if (Input.GetButton("Jump") || Input.GetMouseButton(0))
            {
                return true;
            }
            return false;
        }

        private bool IsKeyUp()
        {
            if (Input.GetButtonUp("Jump") || Input.GetMouseButtonUp(0))
            {
                return true;
            }
            return false;
        }

        void None_Enter()
        {

        }

        void None_Exit()
        {

        }

        /// <summary>
        /// Stops all motion and sound and shows the ball in hand, ready for a throw or a walk.
        /// </summary>
        void Idle_Enter()
        {
            curGravity = 0f;
            forceY = 0f;
            moveDirection.x = 0f;
            curAnimator.Play("idle");
            if (attachedBallObj)
            {
                attachedBallObj.SetActive(true);
            }
            SoundController.Instance.StopAllSounds();
        }

        void Idle_Update()
        {
            // Only a target more than 0.1 to the right starts a walk.
            if ((targetPos.x - mTransform.position.x) > 0.1f)
            {
                FSMChangeState(EStates.Walking);
            }
            if (curIsKeyPress)
            {
                FSMChangeState(EStates.PreThrow);
            }
        }

        void PreThrow_Enter()
        {
            // Set throw Force to base.
            throwForce = THROW_FORCE_BASE;

            curAnimator.Play("preThrow");

            SoundController.Instance.StopAllSounds();
        }
        void PreThrow_Update()
        {
            // If key up.
            if (curIsKeyUp)
            {
                FSMChangeState(EStates.Throw);
            }
            else if (curIsKeyHold && throwForce != 0f && throwForce <= THROW_FORCE_MAX)
            {
                // Keep increasing throwforce until the max..
                throwForce += THROW_FORCE_EXTRA * Time.deltaTime;
                // For example, a force of 7.5 gives (0.5) * 3 - 1 = 0.5. The bar appears once the
                // force passes about 7.33 and reaches a scale of 32 at a force of 18.
                float barheight = (throwForce - THROW_FORCE_BASE)  * 3f - 1;
                if (barheight < 0f)
                {
                    barheight = 0;
                    mThrowPowerBar.SetActive(false);
                }
                else
                {
                    mThrowPowerBar.SetActive(true);
                    mThrowPowerBar.transform.localScale = new Vector3(1f, barheight, 1f);
                }
            }
            
        }

        void Throw_Enter()
        {
            curAnimator.Play("throw");

            SoundController.Instance.PlaySound(ESoundFX.Shoot, false);

            // Generate a ball obj.
            ThrowABall();

            // The ball in hand is hidden while the thrown ball is in flight.
            attachedBallObj.SetActive(false);
            mThrowPowerBar.SetActive(false);
            lastThrowTime = Time.time;
        }

        void Throw_Update()
        {
            curState = FSMGetState();

            // Returns to Idle 3.5 s after the throw, even if the key is pressed again in the
            // meantime.
            if ((Time.time - lastThrowTime) > 3.5f && curState == EStates.Throw)
            {
                FSMChangeState(EStates.Idle);
            }
  
       }


        ///////////////////////////////////////////////////
        /// Walking Step.
        /// |
        /// V
        void Walking_Enter()
        {
            curAnimator.Play("walk");
            SoundController.Instance.PlaySound(ESoundFX.Walk, true);

            attachedBallObj.SetActive(true);

            // The speed is fixed when the walk starts and is not recalculated during the walk.
            moveDirection.x = CalculateMoveSpeedX(walkSpeed);
        }

        void Walking_Update()
        {
            // On arrival, StartNewRound puts the player back in Idle and spawns a new badge.
            if ((targetPos.x - mTransform.position.x) < 0.1f)
            {
                StartNewRound();
            }
            
        }

        IEnumerator DunkIdle_Enter()
        {
            hasJumped = false;
            moveDirection.x = 0f;
            curGravity = 0;
            curAnimator.Play("idle");
            if (attachedBallObj)
            {
                attachedBallObj.SetActive(true);
            }

            // After a one-second pause, the current basket is hidden and the run starts on its
            // own.
            yield return new WaitForSeconds(1f);
            GameController.Instance.HideCurBasketObj();
            FSMChangeState(EStates.DunkRunning);
        }

        void DunkIdle_Update()
        {
            if ((targetPos.x - mTransform.position.x) > 0.1f)
            {
                FSMChangeState(EStates.DunkRunning);
            }
            else if (hasRunned && !hasDunkIn)
            {
                GameController.Instance.GameOver();
            }
        }

        void DunkRunning_Enter()
        {
            hasRunned = true;
            GameController.Instance.followCamera.isFocusTarget = false;
            curAnimator.Play("run");
            SoundController.Instance.PlaySound(ESoundFX.Walk, true);
        }

        void DunkRunning_Update()
        {
            // Reaching the target without jumping returns to DunkIdle, which then ends the game
            // because hasRunned is true.
            if ((targetPos.x - mTransform.position.x) < 0.05f)
            {
                FSMChangeState(EStates.DunkIdle);
            }
            else
            {
                moveDirection.x = CalculateMoveSpeedX(runSpeed);
            }

            if (curIsGrounded)
            {
                curGravity = 0f;
                forceY = 0f;
            }
            else
            {
                curGravity = GRAVITY;
            }

            // Either a fresh press or a key still held from earlier starts the jump.
            if (curIsKeyPress || curIsKeyHold)
            {
                FSMChangeState(EStates.DunkJump);
            }
        }

        void DunkJump_Enter()
        {
            curAnimator.Play("jump");
            hasJumped = true;
            moveDirection.x = CalculateMoveSpeedX(dunkXSpeed);
            curGravity = GRAVITY;

            invertGrav = curGravity * jumpAirTime;
            // Launch speed of 35 upward, fighting a pull of 150 per second from FixedUpdate.
            forceY = jumpSpeed;

            SoundController.Instance.PlaySound(ESoundFX.Jump, false);
        }

        void DunkJump_Update()
        {
            // Add force when keey holding.
            if (curIsKeyHold && forceY != 0f)
            {
                invertGrav -= Time.deltaTime;
                forceY += invertGrav * Time.deltaTime;
            }
            // If curY position is lower than 0;
            if (curPos.y < 0.05 && forceY < 0)
            {
                FSMChangeState(EStates.DunkFall);
            }
        }

        IEnumerator DunkHit_Enter()
        {
            hasDunkIn = true;
            moveDirection.x = 0f;
            attachedBallObj.SetActive(false);
            curAnimator.Play("jumpDunk");

            // Zeroing both values freezes the player in the air for the 0.5 s pause before
            // falling.
            forceY = 0;
            curGravity = 0;

            SoundController.Instance.PlaySound(ESoundFX.Dunk, false);

            yield return new WaitForSeconds(0.5f);
            FSMChangeState(EStates.DunkFall);
        }

        IEnumerator BoardHit_Enter()
        {
            moveDirection.x = 0f;
            attachedBallObj.SetActive(false);
            // Disabling the trigger stops a dunk from counting once the board has been hit.
            dunkTriggerObj.GetComponent<Collider2D>().enabled = false;
            curAnimator.Play("dead");

            // Zeroing both values freezes the player in the air for 0.8 s before falling.
            forceY = 0;
            curGravity = 0;

            SoundController.Instance.PlaySound(ESoundFX.Dunk, false);
            Destroy(bodyFX);

            yield return new WaitForSeconds(0.8f);

            FSMChangeState(EStates.DunkFall);
        }

        void DunkFall_Enter()
        {
            moveDirection.x = 0f;
            curGravity = GRAVITY;
            attachedBallObj.SetActive(false);
        }
        void DunkFall_Update()
        {
            // While still short of the target, the player drifts toward it at half the running
            // speed, at least 4.5.
            if ((targetPos.x - mTransform.position.x) > 0.05f)
            {
                moveDirection.x = CalculateMoveSpeedX(runSpeed/2f);
            }

            if (curIsGrounded)
            {
                curGravity = 0f;
                forceY = 0f;
                moveDirection.x = 0f;
                // Only a round with both a jump and a dunk goes on; landing after a board hit or a
                // miss ends the game.
                if (hasJumped && hasDunkIn)
                {
                    StartNewRound();
                }
                else
                {
                    GameController.Instance.GameOver();
                }
            }
        }


        void Failed_Enter()
        {
            attachedBallObj.SetActive(false);
            curAnimator.Play("fail");
            // The fail animation starts, and then the FSM is parked in None so that Update and
            // FixedUpdate stop moving the player.
            FSMChangeState(EStates.None);
        }

        float CalculateMoveSpeedX(float speed)
        {
            // Half the signed distance to the target, raised to speed when its size is smaller.
            // For example, with speed 8, a target 10 ahead gives 5, which becomes 8; a target 20
            // ahead gives 10; a target 4 behind gives -2, which becomes +8.
            float 	moveSpeed = (targetPos.x - mTransform.position.x) * 0.5f;
            if ( Mathf.Abs(moveSpeed) < speed)
            {
                moveSpeed = speed;
            }
            return moveSpeed;
        }
	}
}
