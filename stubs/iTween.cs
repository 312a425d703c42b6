// Stand-in for iTween: each call adds an iTween component to the target that moves, scales, rotates,
// fades or counts a value over time (after its delay), eased, then sends the non-empty oncomplete
// message and removes itself. Only the Hashtable keys that TweenManager passes are read.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// This stub has only three of iTween's ease types.
    /// </summary>
    public enum EaseType { linear, easeOutExpo, easeInBack }

    private enum Kind { Move, Scale, Rotate, RotateBy, Fade, Value }

    private Kind kind;
    private Hashtable args;
    private Vector3 from, to;
    private float fromValue, toValue;
    private bool valueIsFloat, fromGiven, started, stopped;
    private float time = 1f, delay, elapsed;
    private bool isLocal, ignoreTimeScale;
    /// <summary>
    /// With no easetype given, a tween here runs linearly, unlike iTween, whose default ease is
    /// easeOutExpo.
    /// </summary>
    private EaseType easeType = EaseType.linear;

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, true); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false); }
    public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, true); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateBy, false); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade, false); }
    public static void FadeFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade, true); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, false); }

    private static void Launch(GameObject target, Hashtable args, Kind kind, bool reverse)
    {
        if (target == null) return;
        // The newest tween of a kind takes over from an older one on the same object.
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.kind == kind && !old.stopped)
            {
                old.stopped = true;
                Destroy(old);
            }
        }

        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.isLocal = args["islocal"] is bool l && l;
        tween.ignoreTimeScale = args["ignoretimescale"] is bool i && i;
        tween.delay = Number(args["delay"], 0f);
        tween.time = Number(args["time"], 1f);
        if (args["easetype"] is EaseType e) tween.easeType = e;

        if (kind == Kind.Value)
        {
            tween.valueIsFloat = !(args["from"] is Vector3);
            if (tween.valueIsFloat) { tween.fromValue = Number(args["from"], 0f); tween.toValue = Number(args["to"], 0f); }
            else { tween.from = (Vector3)args["from"]; tween.to = args["to"] is Vector3 v ? v : Vector3.zero; }
        }
        else if (reverse)
        {
            // "From": jump to the given values now, then go back to where the object was.
            Vector3 current = tween.Read();
            Vector3 given = tween.Given(current);
            tween.to = current;
            tween.from = given;
            tween.fromGiven = true;
            tween.Write(given);
        }
    }

    private static float Number(object value, float fallback)
    {
        return value == null ? fallback : Convert.ToSingle(value);
    }

    // The target values from x, y, z (the alpha for fades); a missing key keeps the current one.
    private Vector3 Given(Vector3 current)
    {
        if (kind == Kind.Fade) return new Vector3(Number(args["alpha"], current.x), 0f, 0f);
        return new Vector3(Number(args["x"], current.x), Number(args["y"], current.y), Number(args["z"], current.z));
    }

    private Vector3 Read()
    {
        switch (kind)
        {
            case Kind.Move: return isLocal ? transform.localPosition : transform.position;
            case Kind.Scale: return transform.localScale;
            case Kind.Rotate:
            case Kind.RotateBy: return isLocal ? transform.localEulerAngles : transform.eulerAngles;
            case Kind.Fade:
                Renderer r = GetComponentInChildren<Renderer>();
                return new Vector3(r != null ? r.material.color.a : 1f, 0f, 0f);
        }
        return Vector3.zero;
    }

    private void Write(Vector3 v)
    {
        switch (kind)
        {
            case Kind.Move:
                if (isLocal) transform.localPosition = v; else transform.position = v;
                break;
            case Kind.Scale:
                transform.localScale = v;
                break;
            case Kind.Rotate:
            case Kind.RotateBy:
                if (isLocal) transform.localEulerAngles = v; else transform.eulerAngles = v;
                break;
            case Kind.Fade:
                foreach (Renderer r in GetComponentsInChildren<Renderer>())
                {
                    Color c = r.material.color;
                    r.material.color = new Color(c.r, c.g, c.b, v.x);
                }
                break;
        }
    }

    private void Begin()
    {
        started = true;
        if (kind == Kind.Value || fromGiven) return;
        from = Read();
        if (kind == Kind.RotateBy)
        {
            to = from + new Vector3(Number(args["x"], 0f), Number(args["y"], 0f), Number(args["z"], 0f)) * 360f;
        }
        else
        {
            to = Given(from);
            if (kind == Kind.Rotate)
            {
                // Turn the short way round.
                to = new Vector3(from.x + Shortest(to.x - from.x), from.y + Shortest(to.y - from.y), from.z + Shortest(to.z - from.z));
            }
        }
        if (args["speed"] != null && !args.ContainsKey("time"))
        {
            float speed = Number(args["speed"], 1f);
            time = speed > 0f ? (to - from).magnitude / speed : 0f;
        }
    }

    private static float Shortest(float delta)
    {
        delta %= 360f;
        if (delta > 180f) delta -= 360f;
        if (delta < -180f) delta += 360f;
        return delta;
    }

    private float Ease(float t)
    {
        switch (easeType)
        {
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
            case EaseType.easeInBack: const float s = 1.70158f; return t * t * ((s + 1f) * t - s);
            default: return t;
        }
    }

    private void Update()
    {
        if (stopped) return;
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return;
            dt = -delay;
            delay = 0f;
        }
        if (!started) Begin();

        elapsed += dt;
        float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
        float k = Ease(t);
        if (kind == Kind.Value)
        {
            object value = valueIsFloat ? (object)(fromValue + (toValue - fromValue) * k) : from + (to - from) * k;
            // The onupdate message goes only to this tween's own object in this stub. iTween sends
            // it to the onupdatetarget object when that key is given.
            string onUpdate = args["onupdate"] as string;
            if (!string.IsNullOrEmpty(onUpdate))
                SendMessage(onUpdate, value);
        }
        else
        {
            Write(from + (to - from) * k);
        }

        if (t >= 1f) Complete();
    }

    private void Complete()
    {
        stopped = true;
        string onComplete = args["oncomplete"] as string;
        if (!string.IsNullOrEmpty(onComplete))
        {
            GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
            if (args.ContainsKey("oncompleteparams"))
                receiver.SendMessage(onComplete, args["oncompleteparams"]);
            else
                receiver.SendMessage(onComplete);
        }
        Destroy(this);
    }
}
