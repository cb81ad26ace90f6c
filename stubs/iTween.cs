// Replacement for the iTween tweening library, which no package registry serves: written from the
// calls in src/, not from the library's source. Each tween is a component on the tweened object, run
// by the stand-in engine's frame loop in scaled time; it ends with its object or with Stop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInCirc, easeOutSine, easeOutExpo, easeOutBounce, easeInBack, easeOutBack }

    string kind;
    bool relative;
    Hashtable args;
    float elapsed, duration = -1;
    Vector3 from, to;
    Quaternion turnFrom, turnTo;
    Action<Vector3> apply;

    // Keys are read without regard to case.
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);
    public static void MoveAdd(GameObject target, Hashtable args) => Launch(target, "move", args).relative = true;
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);
    public static void LookTo(GameObject target, Hashtable args) => Launch(target, "look", args);
    public static void FadeTo(GameObject target, Hashtable args) => Launch(target, "fade", args);

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            tween.End();
    }

    static iTween Launch(GameObject target, string kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        return tween;
    }

    float Number(string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

    // Once its delay is over, a tween takes over from a running one of the same kind on its object.
    void Begin()
    {
        foreach (iTween other in gameObject.GetComponents<iTween>())
            if (other != this && other.kind == kind && other.duration >= 0)
                other.End();

        Transform t = transform;
        bool local = relative && args["islocal"] is true;
        switch (kind)
        {
            case "move":
                from = local ? t.localPosition : t.position;
                to = relative ? from + new Vector3(Number("x", 0), Number("y", 0), Number("z", 0))
                    : args["position"] is Vector3 p ? p : new Vector3(Number("x", from.x), Number("y", from.y), Number("z", from.z));
                apply = v => { if (local) t.localPosition = v; else t.position = v; };
                break;
            case "scale":
                from = t.localScale;
                // Only the scale key is read; iTween also takes x, y and z.
                to = (Vector3)args["scale"];
                apply = v => t.localScale = v;
                break;
            case "look":
                turnFrom = t.rotation;
                // The look target must be a Vector3 here; iTween also takes a Transform.
                turnTo = Quaternion.LookRotation((Vector3)args["looktarget"] - t.position);
                apply = v => t.rotation = Quaternion.Lerp(turnFrom, turnTo, v.x);
                from = new Vector3(0, 0, 0);
                to = new Vector3(1, 0, 0);
                break;
            case "fade":
                // Only this object's GUITexture is faded here; iTween's FadeTo also fades
                // renderers and, by default, children.
                GUITexture gui = guiTexture;
                from = new Vector3(gui.color.a, 0, 0);
                to = new Vector3(Number("a", 0), 0, 0);
                apply = v => { Color c = gui.color; c.a = v.x; gui.color = c; };
                break;
        }
        duration = args.ContainsKey("speed") ? (to - from).magnitude / Number("speed", 1) : Number("time", 1);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float delay = Number("delay", 0);
        if (elapsed < delay) return;
        if (duration < 0) Begin();
        float done = duration > 0 ? Math.Min((elapsed - delay) / duration, 1) : 1;
        // With no easetype given the tween is linear here; iTween's default ease is easeOutExpo.
        apply(done < 1 ? from + (to - from) * Ease((EaseType)(args["easetype"] ?? EaseType.linear), done) : to);
        if (done < 1) return;
        End();
        if (args["oncomplete"] is string message)
            ((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage(message);
    }

    void End()
    {
        enabled = false;
        Destroy(this);
    }

    static float Ease(EaseType ease, float t)
    {
        const float back = 1.70158f;
        switch (ease)
        {
            case EaseType.easeInCirc: return 1 - (float)Math.Sqrt(1 - t * t);
            case EaseType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
            case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
            case EaseType.easeInBack: return t * t * ((back + 1) * t - back);
            case EaseType.easeOutBack: t -= 1; return t * t * ((back + 1) * t + back) + 1;
            case EaseType.easeOutBounce:
                if (t < 1 / 2.75f) return 7.5625f * t * t;
                if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
            default: return t;
        }
    }
}
