// Small working replacement for DOTween, DG.Tweening (not DOTween): linear tweens of a Transform,
// advanced every frame on scaled time by a hidden updater object, as DOTween does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening;

public delegate void TweenCallback();

public enum LoopType { Restart, Yoyo }

public static class DOTween
{
    public static bool useSafeMode;
    static DOTweenComponent updater;

    internal static Tweener Add(Tweener t)
    {
        if (!updater) updater = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
        updater.tweens.Add(t);
        return t;
    }
}

internal class DOTweenComponent : MonoBehaviour
{
    internal readonly List<Tweener> tweens = new List<Tweener>();

    void Update()
    {
        foreach (Tweener t in tweens.ToArray())
            if (t.Advance(Time.deltaTime)) tweens.Remove(t);
    }
}

public class Tweener
{
    internal Transform target;
    internal Vector3 from, to;
    internal Action<Vector3> setter;
    internal float duration, elapsed;
    internal bool snapping, yoyo;
    internal int loops = 1;
    internal TweenCallback onComplete;

    // True when the tween has ended, or its target is gone.
    internal bool Advance(float dt)
    {
        if (!target) return true;
        elapsed += dt;
        int loop = duration > 0f ? (int)(elapsed / duration) : loops;
        bool done = loops >= 0 && loop >= loops;
        float t = done ? 1f : (elapsed - loop * duration) / duration;
        if (yoyo && (done ? loops - 1 : loop) % 2 == 1) t = 1f - t;
        // Always linear here; DOTween's default ease is OutQuad, so values part-way through a
        // tween differ from the library.
        Vector3 v = Vector3.Lerp(from, to, t);
        setter(snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v);
        if (done) onComplete?.Invoke();
        return done;
    }
}

public static class ShortcutExtensions
{
    public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
    {
        return DOTween.Add(new Tweener { target = target, from = target.position, to = endValue, duration = duration, snapping = snapping, setter = v => target.position = v });
    }

    public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
    {
        return DOTween.Add(new Tweener { target = target, from = target.localScale, to = endValue, duration = duration, setter = v => target.localScale = v });
    }

    public static Tweener DOScaleX(this Transform target, float endValue, float duration)
    {
        // Takes the whole scale at creation and rewrites y and z every frame, while DOTween's
        // DOScaleX changes only x.
        Vector3 to = target.localScale;
        to.x = endValue;
        return target.DOScale(to, duration);
    }
}

public static class TweenSettingsExtensions
{
    public static Tweener OnComplete(this Tweener t, TweenCallback action)
    {
        t.onComplete = action;
        return t;
    }

    // -1 loops for ever.
    public static Tweener SetLoops(this Tweener t, int loops, LoopType loopType)
    {
        t.loops = loops;
        t.yoyo = loopType == LoopType.Yoyo;
        return t;
    }
}
