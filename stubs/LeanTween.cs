// Replacement for the LeanTween tween library, written from the game's calls: tweens of an
// LTRect's alpha, position, size and rotation, of a value handed to a callback, and events with
// listeners. Tweens advance each frame by Time.deltaTime, driven by a hidden updater object.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Only four ease types are defined here; LeanTween's own LeanTweenType has many more, such as
/// easeInQuad and easeOutBounce, and also includes loop modes.
/// </summary>
public enum LeanTweenType { linear, easeOutQuad, easeInOutQuad, easeOutElastic }

public class LTEvent
{
    public int id;
    public object data;
    public LTEvent(int id, object data) { this.id = id; this.data = data; }
}

public class LTRect
{
    public float x, y, width, height, alpha = 1, rotation;

    public LTRect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

    /// <summary>Reading it applies the alpha to GUI.color and the rotation, about the centre, to GUI.matrix.</summary>
    public Rect rect
    {
        get
        {
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
            if (rotation != 0)
            {
                Vector3 centre = GUI.matrix.MultiplyPoint(new Vector3(x + width / 2, y + height / 2, 0));
                GUIUtility.RotateAroundPivot(rotation, centre);
            }
            return new Rect(x, y, width, height);
        }
    }
}

public class LTDescr
{
    internal Func<Vector3> get;
    internal Action<Vector3> set;
    internal Vector3 from, to;
    internal float time, delay, passed;
    internal bool started, paused, pingPong;
    internal int loops = 1;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal GameObject owner;
    internal Action onComplete, finish;

    public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
    public LTDescr setDelay(float seconds) { delay = seconds; return this; }
    public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
    public LTDescr setOnComplete(Action<object> action, object param) { onComplete = () => action(param); onCompleteTarget = action.Target; return this; }
    /// <summary>Back and forth; without setRepeat it goes on for ever.</summary>
    public LTDescr setLoopPingPong() { pingPong = true; if (loops == 1) loops = -1; return this; }
    public LTDescr setRepeat(int count) { loops = count; return this; }
    public void pause() => paused = true;
    public void resume() => paused = false;

    internal object onCompleteTarget;

    private static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeOutQuad: return -t * (t - 2);
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
            case LeanTweenType.easeOutElastic:
                if (t <= 0 || t >= 1) return t;
                const float p = 0.3f;
                return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - p / 4) * (2 * Math.PI) / p) + 1);
            default: return t;
        }
    }

    /// <summary>Returns false once the tween is over.</summary>
    internal bool Update(float dt)
    {
        if (owner is GameObject && !owner) return false;
        if (onCompleteTarget is UnityEngine.Object target && !target) return false;
        if (paused) return true;
        if (delay > 0) { delay -= dt; if (delay > 0) return true; dt = -delay; }
        if (!started) { started = true; from = get(); }
        passed += dt;
        float t = time <= 0 ? 1 : Mathf.Clamp01(passed / time);
        set(from + (to - from) * Ease(ease, t));
        if (t < 1) return true;
        if (loops > 0) loops--;
        if (loops == 0) { finish?.Invoke(); onComplete?.Invoke(); return false; }
        passed = 0;
        if (pingPong) (from, to) = (to, from);
        else set(from);
        return true;
    }
}

public class LeanTween : MonoBehaviour
{
    public static int LISTENERS_MAX = 10;
    public static int EVENTS_MAX = 10;

    private readonly List<LTDescr> tweens = new List<LTDescr>();
    private List<(GameObject owner, Action<LTEvent> callback)>[] listeners;

    private static LeanTween updater;
    private static LeanTween Updater
    {
        get
        {
            if (!updater)
            {
                var go = new GameObject("~LeanTween");
                DontDestroyOnLoad(go);
                updater = go.AddComponent<LeanTween>();
            }
            return updater;
        }
    }

    void Update()
    {
        foreach (var t in tweens.ToList())
            if (!t.Update(Time.deltaTime)) tweens.Remove(t);
    }

    private static LTDescr Add(Func<Vector3> get, Action<Vector3> set, Vector3 to, float time, GameObject owner = null)
    {
        var d = new LTDescr { get = get, set = set, to = to, time = time, owner = owner };
        Updater.tweens.Add(d);
        return d;
    }

    public static LTDescr alpha(LTRect r, float to, float time) => Add(() => new Vector3(r.alpha, 0, 0), v => r.alpha = v.x, new Vector3(to, 0, 0), time);
    public static LTDescr move(LTRect r, Vector2 to, float time) => Add(() => new Vector3(r.x, r.y, 0), v => { r.x = v.x; r.y = v.y; }, to, time);
    public static LTDescr scale(LTRect r, Vector2 to, float time) => Add(() => new Vector3(r.width, r.height, 0), v => { r.width = v.x; r.height = v.y; }, to, time);
    /// <summary>At its end the angle is taken modulo 360, so the next turn starts again from it.</summary>
    public static LTDescr rotate(LTRect r, float to, float time)
    {
        var d = Add(() => new Vector3(r.rotation, 0, 0), v => r.rotation = v.x, new Vector3(to, 0, 0), time);
        d.finish = () => r.rotation %= 360;
        return d;
    }

    public static LTDescr value(GameObject owner, Action<Vector3> callback, Vector3 from, Vector3 to, float time)
    {
        var d = Add(() => from, callback, to, time, owner);
        return d;
    }

    /// <summary>Listeners per event are capped by LISTENERS_MAX, and event ids by EVENTS_MAX.</summary>
    public static void addListener(GameObject caller, int eventId, Action<LTEvent> callback)
    {
        var u = Updater;
        u.listeners ??= Enumerable.Range(0, EVENTS_MAX).Select(_ => new List<(GameObject, Action<LTEvent>)>()).ToArray();
        if (eventId < 0 || eventId >= u.listeners.Length) { Debug.LogError("LeanTween: event id " + eventId + " is past EVENTS_MAX"); return; }
        if (u.listeners[eventId].Count >= LISTENERS_MAX) { Debug.LogError("LeanTween: more listeners than LISTENERS_MAX"); return; }
        u.listeners[eventId].Add((caller, callback));
    }

    public static void dispatchEvent(int eventId) => dispatchEvent(eventId, null);

    public static void dispatchEvent(int eventId, object data)
    {
        var list = Updater.listeners;
        if (list == null || eventId < 0 || eventId >= list.Length) return;
        foreach (var (owner, callback) in list[eventId].ToList())
            if (owner) callback(new LTEvent(eventId, data));
    }
}
