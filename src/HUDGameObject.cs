/*
 * Moves its sprite upward at 1.6 units per second while fading it toward transparent, and destroys
 * the object 2.8 seconds after Start.
 */
using UnityEngine;

public class HUDGameObject : MonoBehaviour
{
    private SpriteRenderer sr;
    private Vector3 targetPosition = new Vector3(0.0f, 1.0f, 0.0f);
    private Color colorBase = new Color(1.0f, 1.0f, 1.0f, 1.2f);
    private Color colorTarget = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    private float colorT = 0.0f;

    private void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        Destroy(gameObject, 2.8f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(targetPosition * Time.deltaTime * 1.6f);
        // colorT reaches 1 after two seconds and Color.Lerp clamps it, so the sprite is fully
        // transparent before it is destroyed.
        colorT += Time.deltaTime * 0.5f;
        sr.color = Color.Lerp(colorBase, colorTarget, colorT);
    }
}
