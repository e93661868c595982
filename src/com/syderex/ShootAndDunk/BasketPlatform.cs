using UnityEngine;

namespace com.syderex.ShootAndDunk
{
    /// <summary>
    /// A platform with its hoop; the corners are the top of the platform's box.
    /// </summary>
    public class BasketPlatform : MonoBehaviour
    {
        public GameObject basketObj;

        public Vector3 leftPoint
        {
            get { Bounds b = GetComponent<Collider2D>().bounds; return new Vector3(b.min.x, b.max.y, 0f); }
        }

        public Vector3 rightPoint
        {
            get { Bounds b = GetComponent<Collider2D>().bounds; return new Vector3(b.max.x, b.max.y, 0f); }
        }

        public void HideBasketObj()
        {
            basketObj.SetActive(false);
        }
    }
}
