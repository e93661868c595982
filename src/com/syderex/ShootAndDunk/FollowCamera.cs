using UnityEngine;

namespace com.syderex.ShootAndDunk
{
    /// <summary>
    /// Follows the target along x while isFocusTarget is set.
    /// </summary>
    public class FollowCamera : MonoBehaviour
    {
        public GameObject targetGameObject;
        public bool isFocusTarget;

        private Vector3 startPosition;

        void Awake()
        {
            startPosition = transform.position;
        }

        void LateUpdate()
        {
            if (isFocusTarget && targetGameObject)
            {
                Vector3 pos = transform.position;
                pos.x = targetGameObject.transform.position.x;
                transform.position = pos;
            }
        }

        /// <summary>
        /// Puts the camera back where it started.
        /// </summary>
        public void ResetPosition()
        {
            transform.position = startPosition;
        }
    }
}
