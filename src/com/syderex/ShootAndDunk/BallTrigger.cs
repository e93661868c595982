using UnityEngine;

namespace com.syderex.ShootAndDunk
{
    /// <summary>
    /// On the thrown ball, in Shoot mode only: through the hoop it scores once, touching a badge
    /// marks the badge, and falling below the level without a score is a miss.
    /// </summary>
    public class BallTrigger : MonoBehaviour
    {
        private bool hasScored;
        private bool hasMissed;
        // The mode the ball was made in, so that a ball left from a Dunk run never counts in Shoot.
        private EGameType gameType;

        void Awake()
        {
            gameType = GameController.Instance.gameType;
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            GameController gameController = GameController.Instance;
            if (gameType != EGameType.SHOOT || hasScored)
            {
                return;
            }

            if (other.CompareTag("Basket"))
            {
                hasScored = true;
                gameController.BasketballThrowIn();
                gameController.CreateHUDText(other.transform);
            }
            else if (other.CompareTag("Badge"))
            {
                gameController.HitBadge(other.gameObject);
            }
        }

        void Update()
        {
            GameController gameController = GameController.Instance;
            // -10 is the bound below which Player too counts as out of the level.
            if (gameType == EGameType.SHOOT && gameController.isPlaying && !hasScored && !hasMissed
                && transform.position.y < -10f)
            {
                hasMissed = true;
                gameController.GameOver();
            }
        }
    }
}
