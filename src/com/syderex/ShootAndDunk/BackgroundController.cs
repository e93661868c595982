/*
 * Empty component; Scene.Build puts it on a Background object and gives it to GameUIController.
 */
using UnityEngine;

namespace com.syderex.ShootAndDunk
{
    public class BackgroundController : MonoBehaviour
    {
    }
}
