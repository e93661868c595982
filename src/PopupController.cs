/*
 * Closes a popup through its exit button. Start wires the button's UIEventListener click to
 * OnExit, adding the listener if it is missing. OnExit plays the named exit animation on this
 * object's AnimationEntity, adding one if needed, and deactivates the popup in the completion
 * callback.
 */
using UnityEngine;

public class PopupController : MonoBehaviour {

    public Transform exitButton;

    public string exitAnimationName;

	// Use this for initialization
	void Start () {
        UIEventListener tmp_listener = exitButton.GetComponent<UIEventListener>();
        if (tmp_listener == null)
        {
            tmp_listener = exitButton.gameObject.AddComponent<UIEventListener>();
        }
        // Assigning with = replaces any click handler already set on that listener.
        tmp_listener.onClick = this.OnExit;

	}
	
	// Update is called once per frame
	void Update () {

	}

    void OnExit(GameObject obj)
    {
        AnimationEntity anim_entity = this.GetComponent<AnimationEntity>();
        if (anim_entity == null)
        {
            anim_entity = this.gameObject.AddComponent<AnimationEntity>();
        }
        anim_entity.Play(exitAnimationName, (animationEntity) =>
        {
            this.gameObject.SetActive(false);
        }, true);
    }
}
