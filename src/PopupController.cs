using UnityEngine;

public class PopupController : MonoBehaviour {

    public Transform exitButton;

    public string exitAnimationName;

    public PopupController() { }

	// Use this for initialization
	void Start () {
        // Wires the close button. Assigning onClick replaces any handler already on that listener.
        UIButton btn = exitButton.GetComponent<UIButton>();

        UIEventListener tmp_listener = exitButton.GetComponent<UIEventListener>();
        if (tmp_listener == null)
        {
            tmp_listener = exitButton.gameObject.AddComponent<UIEventListener>();
        }
        tmp_listener.onClick = this.OnExit;

	}
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// Adds an AnimationEntity if the popup has none, then plays the exit animation. The popup is
    /// deactivated only when the animation finishes, so it can be opened again.
    /// </summary>
    void OnExit(GameObject obj)
    {
        AnimationEntity anim_entity = this.GetComponent<AnimationEntity>();
        if (anim_entity == null)
        {
            anim_entity = this.gameObject.AddComponent<AnimationEntity>();
        }
        AnimationEntity.OnAnimationFinishDelegate _animation_finish_del = new AnimationEntity.OnAnimationFinishDelegate((animationEntity) =>
        {
            this.gameObject.SetActive(false);
        });
        anim_entity.Play(exitAnimationName, _animation_finish_del, true);
    }
}
