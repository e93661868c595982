using UnityEngine;

namespace com.syderex.ShootAndDunk
{
    /// <summary>
    /// On the player's hand, in Dunk mode only: through the hoop it dunks, touching the board
    /// fails the jump, touching a badge marks the badge.
    /// </summary>
    public class DunkTrigger : MonoBehaviour
    {
        void OnTriggerEnter2D(Collider2D other)
        {
            GameController gameController = GameController.Instance;
            if (gameController.gameType != EGameType.DUNK)
            {
                return;
            }

            if (other.CompareTag("Basket"))
            {
                gameController.player.DunkABall(other.transform.position);
                gameController.BasketballDunkIn();
                gameController.CreateHUDText(other.transform);
            }
            else if (other.CompareTag("Board"))
            {
                gameController.player.HitBoard();
            }
            else if (other.CompareTag("Badge"))
            {
                gameController.HitBadge(other.gameObject);
            }
        }
    }
}
