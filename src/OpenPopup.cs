/*
 * On an OnClick message, activates the game object of the assigned popup transform.
 */
using UnityEngine;

public class OpenPopup : MonoBehaviour {

    public Transform targetPopup;

	void OnClick()
    {
        targetPopup.gameObject.SetActive(true);
    }

}
