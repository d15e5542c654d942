// A small working replacement for the LeanTween tween library, written from this project's calls only.
// Tweens advance each frame by Time.deltaTime, driven by a runner object it makes for itself in the scene.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
    linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutCubic, easeInOutCubic, easeOutQuint,
    easeOutExpo, easeInOutExpo, easeInOutSine, easeOutBounce, easeInOutElastic
}

public class LTDescr
{
    internal GameObject m_object;
    internal float m_time, m_delay, m_elapsed;
    internal Action m_begin, m_restart;
    internal Action<float> m_apply;
    internal bool m_started, m_paused, m_done, m_pingPong, m_loopsSet, m_backwards;
    internal int m_loops = 1, m_legs;
    LeanTweenType m_ease;
    Action m_onComplete;
    bool m_onCompleteOnRepeat;

    public LTDescr setDelay(float delay) { m_delay = delay; return this; }
    public LTDescr setEase(LeanTweenType ease) { m_ease = ease; return this; }
    public LTDescr setLoopCount(int loops) { m_loops = loops; m_loopsSet = true; return this; }
    public LTDescr setRepeat(int repeat) { return setLoopCount(repeat); }
    public LTDescr setOnComplete(Action onComplete) { m_onComplete = onComplete; return this; }
    public LTDescr setOnCompleteOnRepeat(bool isOn) { m_onCompleteOnRepeat = isOn; return this; }

    // Back and forth until cancelled, or for the loops of setLoopCount.
    public LTDescr setLoopPingPong()
    {
        m_pingPong = true;
        if (!m_loopsSet) m_loops = -1;
        return this;
    }

    internal void Step(float dt)
    {
        if (m_paused || m_done) return;
        if (!m_started)
        {
            m_delay -= dt;
            if (m_delay > 0) return;
            dt = -m_delay;
            m_started = true;
            if (m_begin != null) m_begin();
        }
        m_elapsed += dt;
        float ratio = m_time <= 0 ? 1f : Math.Min(m_elapsed / m_time, 1f);
        if (m_apply != null) m_apply(Ease(m_ease, m_backwards ? 1f - ratio : ratio));
        if (ratio < 1f) return;
        m_legs++;
        m_elapsed = 0;
        if (m_onCompleteOnRepeat && m_onComplete != null) m_onComplete();
        if (m_loops >= 0 && m_legs >= m_loops)
        {
            m_done = true;
            if (!m_onCompleteOnRepeat && m_onComplete != null) m_onComplete();
        }
        else if (m_pingPong) m_backwards = !m_backwards;
        else if (m_restart != null) m_restart();
    }

    static float Ease(LeanTweenType ease, float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return 1 - (1 - t) * (1 - t);
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
            case LeanTweenType.easeOutCubic: return 1 - (float)Math.Pow(1 - t, 3);
            case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
            case LeanTweenType.easeOutQuint: return 1 - (float)Math.Pow(1 - t, 5);
            case LeanTweenType.easeOutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
            case LeanTweenType.easeInOutExpo:
                if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
                return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, -20 * t + 10)) / 2;
            case LeanTweenType.easeInOutSine: return -((float)Math.Cos(Math.PI * t) - 1) / 2;
            case LeanTweenType.easeOutBounce:
                const float n = 7.5625f, d = 2.75f;
                if (t < 1 / d) return n * t * t;
                if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
                if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
                t -= 2.625f / d;
                return n * t * t + 0.984375f;
            case LeanTweenType.easeInOutElastic:
                if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
                double c = 2 * Math.PI / 4.5;
                return t < 0.5f
                    ? (float)(-(Math.Pow(2, 20 * t - 10) * Math.Sin((20 * t - 11.125) * c)) / 2)
                    : (float)(Math.Pow(2, -20 * t + 10) * Math.Sin((20 * t - 11.125) * c) / 2 + 1);
            default: return t;
        }
    }
}

// The runner that steps every tween once a frame.
public class LeanTweenRunner : MonoBehaviour
{
    internal readonly List<LTDescr> m_tweens = new List<LTDescr>();

    void Update()
    {
        foreach (LTDescr tween in m_tweens.ToArray())
        {
            if (tween.m_object is object && tween.m_object == null) tween.m_done = true;
            tween.Step(Time.deltaTime);
        }
        m_tweens.RemoveAll(t => t.m_done);
    }
}

public static class LeanTween
{
    static LeanTweenRunner s_runner;

    static List<LTDescr> Tweens
    {
        get
        {
            if (s_runner == null) s_runner = new GameObject("LeanTweenRunner").AddComponent<LeanTweenRunner>();
            return s_runner.m_tweens;
        }
    }

    static LTDescr Add(GameObject obj, float time, Action begin, Action<float> apply)
    {
        var tween = new LTDescr { m_object = obj, m_time = time, m_begin = begin, m_apply = apply };
        Tweens.Add(tween);
        return tween;
    }

    // The transform values that tweens act on.
    static readonly (Func<Transform, Vector3> get, Action<Transform, Vector3> set)
        Position = (t => t.position, (t, v) => t.position = v),
        LocalPosition = (t => t.localPosition, (t, v) => t.localPosition = v),
        LocalAngles = (t => t.localEulerAngles, (t, v) => t.localEulerAngles = v),
        LocalScale = (t => t.localScale, (t, v) => t.localScale = v);

    // A tween from where the value stands when it starts to the target.
    static LTDescr Value(GameObject obj, float time, (Func<Transform, Vector3> get, Action<Transform, Vector3> set) value, Func<Vector3, Vector3> target)
    {
        Transform t = obj.transform;
        Vector3 from = Vector3.zero, to = Vector3.zero;
        return Add(obj, time, () => { from = value.get(t); to = target(from); }, e => value.set(t, Vector3.LerpUnclamped(from, to, e)));
    }

    public static LTDescr move(GameObject obj, Vector3 to, float time) { return Value(obj, time, Position, _ => to); }

    public static LTDescr moveY(GameObject obj, float to, float time) { return Value(obj, time, Position, p => new Vector3(p.x, to, p.z)); }

    public static LTDescr moveLocal(GameObject obj, Vector3 to, float time) { return Value(obj, time, LocalPosition, _ => to); }

    public static LTDescr moveLocalY(GameObject obj, float to, float time) { return Value(obj, time, LocalPosition, p => new Vector3(p.x, to, p.z)); }

    public static LTDescr rotateZ(GameObject obj, float to, float time) { return Value(obj, time, LocalAngles, a => new Vector3(a.x, a.y, to)); }

    public static LTDescr rotateLocal(GameObject obj, Vector3 to, float time) { return Value(obj, time, LocalAngles, _ => to); }

    public static LTDescr scale(GameObject obj, Vector3 to, float time) { return Value(obj, time, LocalScale, _ => to); }

    public static LTDescr scaleY(GameObject obj, float to, float time) { return Value(obj, time, LocalScale, s => new Vector3(s.x, to, s.z)); }

    // Adds the degrees about the axis; each repeat adds them again.
    public static LTDescr rotateAroundLocal(GameObject obj, Vector3 axis, float degrees, float time)
    {
        Transform t = obj.transform;
        float applied = 0;
        LTDescr tween = Add(obj, time, null, e =>
        {
            t.localEulerAngles += axis * (degrees * e - applied);
            applied = degrees * e;
        });
        tween.m_restart = () => applied = 0;
        return tween;
    }

    /// <summary>
    /// Same as rotateAroundLocal in this stub, unlike LeanTween, where rotateAround turns about a
    /// world-space axis.
    /// </summary>
    public static LTDescr rotateAround(GameObject obj, Vector3 axis, float degrees, float time)
    {
        return rotateAroundLocal(obj, axis, degrees, time);
    }

    // Acts on the SpriteRenderer, else the Renderer's material, else the UI Image.
    static LTDescr ColorTo(GameObject obj, float time, Func<Color, Color> target)
    {
        SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
        Renderer renderer = obj.GetComponent<Renderer>();
        Image image = obj.GetComponent<Image>();
        Func<Color> get = null;
        Action<Color> set = null;
        if (sprite != null) { get = () => sprite.color; set = c => sprite.color = c; }
        else if (renderer != null && renderer.material != null) { get = () => renderer.material.color; set = c => renderer.material.color = c; }
        else if (image != null) { get = () => image.color; set = c => image.color = c; }
        if (get == null) return Add(obj, time, null, null);
        Color from = Color.white, to = Color.white;
        return Add(obj, time, () => { from = get(); to = target(from); }, e => set(Color.Lerp(from, to, e)));
    }

    public static LTDescr alpha(GameObject obj, float to, float time)
    {
        return ColorTo(obj, time, c => new Color(c.r, c.g, c.b, to));
    }

    public static LTDescr color(GameObject obj, Color to, float time)
    {
        return ColorTo(obj, time, _ => to);
    }

    public static LTDescr delayedCall(float delay, Action callback)
    {
        return delayedCall(null, delay, callback);
    }

    // Tied to the object: it ends with the object, or with cancel(obj).
    public static LTDescr delayedCall(GameObject obj, float delay, Action callback)
    {
        return Add(obj, delay, null, null).setOnComplete(callback);
    }

    static IEnumerable<LTDescr> TweensOf(GameObject obj)
    {
        foreach (LTDescr tween in Tweens)
            if (obj is object && ReferenceEquals(tween.m_object, obj)) yield return tween;
    }

    // Drops the object's tweens without running their onComplete.
    public static void cancel(GameObject obj)
    {
        foreach (LTDescr tween in TweensOf(obj)) tween.m_done = true;
    }

    public static void pause(GameObject obj)
    {
        foreach (LTDescr tween in TweensOf(obj)) tween.m_paused = true;
    }

    public static void resume(GameObject obj)
    {
        foreach (LTDescr tween in TweensOf(obj)) tween.m_paused = false;
    }
}
