// Stand-in for Unity's engine (not Unity): animation, sound, sprites and gizmos keep their state only.
namespace UnityEngine;

public class Animator : Behaviour
{
    public string stateName;

    public void Play(string name) { stateName = name; }
}

public class AudioClip : Object
{
    public AudioClip(string name) { this.name = name; }
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1f;
    public bool loop;

    public bool isPlaying { get; private set; }

    public void Play() { isPlaying = clip != null; }

    public void Stop() { isPlaying = false; }
}

public class SpriteRenderer : Behaviour
{
    public Color color = Color.white;
}

public static class Gizmos
{
    public static Color color;

    public static void DrawSphere(Vector3 center, float radius) { }
}
