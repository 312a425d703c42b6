/*
 * Builds iTween argument Hashtables and starts tweens from plain parameters. ValueTo tweens a
 * float or a Vector3 and calls a named method on the target at each update. The MakeTween
 * overloads start move, scale, rotate or fade tweens on a GameObject. Every tween here sets
 * ignoretimescale, so it keeps running while Time.timeScale is changed, for example while a
 * tutorial overlay has set a different time scale.
 */
using System.Collections;
using UnityEngine;

public class TweenManager
{
    /// <summary>
    /// iTween calls OnUpdateMethod by name on target with the current float each frame. The target
    /// needs a component with a method of that name taking a float.
    /// </summary>
    public void ValueTo(GameObject target, float from, float to, float time, string OnUpdateMethod = "OnUpdate")
    {
        Hashtable para = new Hashtable();
        para.Add("from", from);
        para.Add("to", to);
        para.Add("time", time);
        para.Add("ignoretimescale", true);
        para.Add("onupdate", OnUpdateMethod);
        iTween.ValueTo(target, para);
    }

    /// <summary>
    /// Same as the float version, but the update method receives a Vector3.
    /// </summary>
    public void ValueTo(GameObject target, Vector3 from, Vector3 to, float time, string OnUpdateMethod = "OnUpdate")
    {
        Hashtable para = new Hashtable();
        para.Add("from", from);
        para.Add("to", to);
        para.Add("time", time);
        para.Add("ignoretimescale", true);
        para.Add("onupdate", OnUpdateMethod);

        iTween.ValueTo(target, para);
    }

    /// <summary>
    /// x, y and z are always sent, so every axis is driven; with the defaults of 1, ScaleTo goes to
    /// (1, 1, 1) and MoveTo heads to the point (1, 1, 1).
    /// </summary>
    public void MakeTween(MoveTween tweenType, GameObject objToTween, float customX = 1, float customY = 1, float customZ = 1, float customTime = 1,
        iTween.EaseType easeType = iTween.EaseType.linear, bool isLocal = false, string OnCompleteMethod = "OnCompleteTween",
        GameObject onCompleteTarget = null, float customTweenDelay = 0, string customTweenName = "")
    {
        Hashtable parameters = new Hashtable();
        parameters.Add("x", customX);
        parameters.Add("y", customY);
        parameters.Add("z", customZ);
        parameters.Add("time", customTime);
        parameters.Add("ignoretimescale", true);

        parameters.Add("delay", customTweenDelay);
        parameters.Add("name", customTweenName);
        parameters.Add("easetype", easeType);
        // islocal makes the move happen in the parent's space rather than in world space.
        parameters.Add("islocal", isLocal);

        // The completion callback is added only when a target is given; without one, no completion
        // message is sent.
        if (onCompleteTarget != null)
        {
            parameters.Add("oncompletetarget", onCompleteTarget);
            parameters.Add("oncomplete", OnCompleteMethod);
        }

        switch (tweenType)
        {
            case MoveTween.MoveTo:
                iTween.MoveTo(objToTween, parameters);
                break;
            case MoveTween.ScaleTo:
                iTween.ScaleTo(objToTween, parameters);
                break;
            case MoveTween.MoveFrom:
                iTween.MoveFrom(objToTween, parameters);
                break;
            case MoveTween.ScaleFrom:
                iTween.ScaleFrom(objToTween, parameters);
                break;
            case MoveTween.RotateTo:
                iTween.RotateTo(objToTween, parameters);
                break;
            case MoveTween.RotateFrom:
                iTween.RotateFrom(objToTween, parameters);
                break;
            case MoveTween.RotateBy:
                iTween.RotateBy(objToTween, parameters);
                break;
            // Unhandled values fall back to MoveTo and log an error, so the object still moves.
            default:
                iTween.MoveTo(objToTween, parameters);
                Debug.LogError("tweenType " + tweenType.ToString() + " does not exist");
                break;
        }
    }

    /// <summary>
    /// Differs from the overload above in two ways: useTime false sends customTime as iTween speed
    /// instead of a duration, and onCompletePrams is passed to the completion method.
    /// </summary>
    public void MakeTween<T>(MoveTween tweenType, GameObject objToTween, float customX = 1, float customY = 1, float customZ = 1, bool useTime = true, float customTime = 1,
        iTween.EaseType easeType = iTween.EaseType.linear, bool isLocal = false, string OnCompleteMethod = "OnCompleteTween",
        GameObject onCompleteTarget = null, T onCompletePrams = default(T), float customTweenDelay = 0, string customTweenName = "")
    {
        Hashtable parameters = new Hashtable();
        parameters.Add("x", customX);
        parameters.Add("y", customY);
        parameters.Add("z", customZ);

        if (useTime)
        {
            parameters.Add("time", customTime);
        }
        else
        {
            parameters.Add("speed", customTime);
        }

        parameters.Add("ignoretimescale", true);

        parameters.Add("delay", customTweenDelay);
        parameters.Add("name", customTweenName);
        parameters.Add("easetype", easeType);
        parameters.Add("islocal", isLocal);

        if (onCompleteTarget != null)
        {
            parameters.Add("oncompletetarget", onCompleteTarget);
            parameters.Add("oncomplete", OnCompleteMethod);

            // For a value type T this test is always true, so even default(T) is sent; for a
            // reference type, a null value is left out.
            if (onCompletePrams != null)
            {
                parameters.Add("oncompleteparams", onCompletePrams);
            }
        }

        switch (tweenType)
        {
            case MoveTween.MoveTo:
                iTween.MoveTo(objToTween, parameters);
                break;
            case MoveTween.ScaleTo:
                iTween.ScaleTo(objToTween, parameters);
                break;
            case MoveTween.MoveFrom:
                iTween.MoveFrom(objToTween, parameters);
                break;
            case MoveTween.ScaleFrom:
                iTween.ScaleFrom(objToTween, parameters);
                break;
            case MoveTween.RotateTo:
                iTween.RotateTo(objToTween, parameters);
                break;
            case MoveTween.RotateFrom:
                iTween.RotateFrom(objToTween, parameters);
                break;
            case MoveTween.RotateBy:
                iTween.RotateBy(objToTween, parameters);
                break;
            default:
                iTween.MoveTo(objToTween, parameters);
                Debug.LogError("tweenType " + tweenType.ToString() + " does not exist");
                break;
        }
    }

    /// <summary>
    /// Fades the object's alpha to or from customAlpha over customTime seconds after
    /// customTweenDelay.
    /// </summary>
    public void MakeTween(FadeTween tweenType, GameObject objToTween, float customAlpha = 1, float customTime = 1,
        iTween.EaseType easeType = iTween.EaseType.linear, string OnCompleteMethod = "OnCompleteTween",
        GameObject onCompleteTarget = null, float customTweenDelay = 0, string customTweenName = "")
    {
        Hashtable parameters = new Hashtable();
        parameters.Add("alpha", customAlpha);
        parameters.Add("time", customTime);
        parameters.Add("ignoretimescale", true);
        parameters.Add("delay", customTweenDelay);
        parameters.Add("name", customTweenName);

        parameters.Add("easetype", easeType);

        switch (tweenType)
        {
            case FadeTween.FadeTo:
                iTween.FadeTo(objToTween, parameters);
                break;
            case FadeTween.FadeFrom:
                iTween.FadeFrom(objToTween, parameters);
                break;
            // Unknown fade types only log, and no tween starts.
            default:
                Debug.LogError("tweenType " + tweenType.ToString() + " does not exist");
                break;
        }
    }

    public void OnCompleteTween()
    {
        Debug.Log("Tween Complete");
    }
}
