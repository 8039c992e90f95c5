// Stand-in for the iTween plugin (global class iTween; the plugin is not on this machine).
// A small real tween: each call adds an iTween component to the target, which waits "delay", then
// over "time" moves a position/scale/rotation (or a float value) linearly from its start to its end
// (ease types are accepted and ignored). A value tween sends "onupdate" with each value to
// "onupdatetarget"; at the end "oncomplete" is sent to "oncompletetarget" (default: the tweened
// object) with "oncompleteparams", and the component removes itself. Keys are case-insensitive.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInOutCubic,
        easeInSine,
        easeInOutSine,
        easeOutCirc,
        linear
    }

    private string _type;
    private Hashtable _args;
    private float _delay;
    private float _time;
    private float _clock;
    private bool _running;
    private bool _stopped;
    private bool _isLocal;
    private Vector3[] _points;
    private float _from;
    private float _to;

    /// <summary>
    /// An odd trailing argument is dropped here and the pairs before it are kept; iTween itself
    /// logs an error and returns null when Hash gets an odd number of arguments.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, "value", args);
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", args);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, "scale", args);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, "rotate", args);
    }

    public static void RotateAdd(GameObject target, Hashtable args)
    {
        Launch(target, "rotateadd", args);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Halt();
        }
    }

    private static void Launch(GameObject target, string type, Hashtable args)
    {
        Hashtable lower = new Hashtable();
        foreach (DictionaryEntry entry in args)
        {
            lower[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
        }
        iTween tween = target.AddComponent<iTween>();
        tween._type = type;
        tween._args = lower;
        tween._delay = lower.ContainsKey("delay") ? Convert.ToSingle(lower["delay"]) : 0f;
        tween._time = lower.ContainsKey("time") ? Convert.ToSingle(lower["time"]) : 1f;
        tween._isLocal = lower.ContainsKey("islocal") && (bool)lower["islocal"];
    }

    private void Halt()
    {
        _stopped = true;
        Destroy(this);
    }

    private void Update()
    {
        if (_stopped || _args == null)
        {
            return;
        }
        _clock += Time.deltaTime;
        if (_clock < _delay)
        {
            return;
        }
        if (!_running && !Begin())
        {
            return;
        }
        float t = _time > 0f ? Math.Min(1f, (_clock - _delay) / _time) : 1f;
        Apply(t);
        if (t >= 1f)
        {
            Complete();
        }
    }

    // As iTween does when a tween starts: a running tween of the same kind on this object with the
    // same arguments keeps running and this one is dropped; with other arguments it is stopped.
    private bool Begin()
    {
        if (_type != "value")
        {
            foreach (iTween other in GetComponents<iTween>())
            {
                if (other == this || !other._running || other._stopped || other._type != _type)
                {
                    continue;
                }
                if (SameArgs(other._args, _args))
                {
                    Halt();
                    return false;
                }
                other.Halt();
            }
        }
        _running = true;
        Transform trans = transform;
        switch (_type)
        {
            case "value":
                // Only float from and to values are read here; iTween's ValueTo also tweens
                // Vector2, Vector3, Color and Rect values.
                _from = Convert.ToSingle(_args["from"]);
                _to = Convert.ToSingle(_args["to"]);
                break;
            case "move":
                Vector3 start = _isLocal ? trans.localPosition : trans.position;
                // iTween curves a move along a path through its points on a Catmull-Rom spline;
                // here each stretch between points is a straight line.
                if (_args.ContainsKey("path"))
                {
                    Vector3[] path = (Vector3[])_args["path"];
                    _points = new Vector3[path.Length + 1];
                    _points[0] = start;
                    Array.Copy(path, 0, _points, 1, path.Length);
                }
                else
                {
                    _points = new[] { start, (Vector3)_args["position"] };
                }
                break;
            case "scale":
                _points = new[] { trans.localScale, (Vector3)_args["scale"] };
                break;
            case "rotate":
                Vector3 euler = (_isLocal ? trans.localRotation : trans.rotation).eulerAngles;
                _points = new[] { euler, (Vector3)_args["rotation"] };
                break;
            case "rotateadd":
                Vector3 from = (_isLocal ? trans.localRotation : trans.rotation).eulerAngles;
                // Only the x, y and z keys are read; iTween's RotateAdd also takes the whole turn
                // as a Vector3 under "amount", which this stub ignores.
                Vector3 amount = new Vector3(Axis("x"), Axis("y"), Axis("z"));
                _points = new[] { from, from + amount };
                break;
        }
        return true;
    }

    private float Axis(string key)
    {
        return _args.ContainsKey(key) ? Convert.ToSingle(_args[key]) : 0f;
    }

    private static bool SameArgs(Hashtable a, Hashtable b)
    {
        if (a.Count != b.Count)
        {
            return false;
        }
        foreach (DictionaryEntry entry in a)
        {
            if (!b.ContainsKey(entry.Key) || !Equals(entry.Value, b[entry.Key]))
            {
                return false;
            }
        }
        return true;
    }

    private void Apply(float t)
    {
        if (_type == "value")
        {
            float value = _from + (_to - _from) * t;
            if (_args.ContainsKey("onupdate"))
            {
                GameObject target = _args.ContainsKey("onupdatetarget") ? (GameObject)_args["onupdatetarget"] : gameObject;
                target.SendMessage((string)_args["onupdate"], value, SendMessageOptions.DontRequireReceiver);
            }
            return;
        }
        // Piecewise linear along the points (two points except for a "path").
        float along = t * (_points.Length - 1);
        int segment = Math.Min((int)along, _points.Length - 2);
        Vector3 point = _points[segment] + (_points[segment + 1] - _points[segment]) * (along - segment);
        Transform trans = transform;
        switch (_type)
        {
            case "move":
                if (_isLocal)
                {
                    trans.localPosition = point;
                }
                else
                {
                    trans.position = point;
                }
                break;
            case "scale":
                trans.localScale = point;
                break;
            default:
                if (_isLocal)
                {
                    trans.localRotation = Quaternion.Euler(point);
                }
                else
                {
                    trans.rotation = Quaternion.Euler(point);
                }
                break;
        }
    }

    private void Complete()
    {
        Halt();
        if (!_args.ContainsKey("oncomplete"))
        {
            return;
        }
        GameObject target = _args.ContainsKey("oncompletetarget") ? (GameObject)_args["oncompletetarget"] : gameObject;
        string method = (string)_args["oncomplete"];
        if (_args.ContainsKey("oncompleteparams"))
        {
            target.SendMessage(method, _args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        }
    }
}
