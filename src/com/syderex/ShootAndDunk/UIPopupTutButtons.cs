/*
 * Buttons of the tutorial chooser popup: each tutorial button sets GameController's game type to
 * SHOOT or DUNK, shows the tutorial and then destroys this popup.
 */
using UnityEngine;

namespace com.syderex.ShootAndDunk
{
    /**
     * Tutorial Popup Controller
     * 
     * 选择进入投篮或扣篮新手教程.
     */
    public class UIPopupTutButtons : MonoBehaviour
    {

        public void BtnTutShoot()
        {
            GameController.Instance.gameType = EGameType.SHOOT;
            GameUIController.Instance.ShowTutorial();
            BtnClose();

        }

        public void BtnTutDunk()
        {
            GameController.Instance.gameType = EGameType.DUNK;
            GameUIController.Instance.ShowTutorial();
            BtnClose();
        }

        public void BtnClose()
        {
            // Destroys this popup's whole game object.
            NGUITools.Destroy(this.gameObject);
        }
    }
}
