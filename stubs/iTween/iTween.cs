// Stand-in for the iTween tweening library: a small working replacement. Each tween is an iTween
// component on the tweened GameObject that runs frame by frame in Update and calls its
// onstart/onupdate/oncomplete callbacks by name through SendMessage.
using System;
using System.Collections;
using UnityEngine;

namespace GarnoNo
{
    public class iTween : MonoBehaviour
    {
        /// <summary>
        /// Fewer ease types than iTween has: its cubic, quart, bounce, elastic, spring and punch
        /// eases are missing here.
        /// </summary>
        public enum EaseType
        {
            easeInQuad,
            easeOutQuad,
            easeInSine,
            easeOutSine,
            easeInOutSine,
            easeOutExpo,
            easeInOutExpo,
            linear,
            easeInBack,
            easeOutBack,
            easeInOutBack
        }

        public enum LoopType
        {
            none,
            loop,
            pingPong
        }

        enum Kind { Value, MoveTo, MoveBy, ScaleTo, RotateTo, RotateBy, Shake }

        Kind kind;
        Hashtable args;
        string tweenName;
        float time, delay, waited, elapsed;
        EaseType easeType;
        LoopType loopType;
        bool isLocal, ignoreTimeScale, running, looped, reverse, stopped;

        // Start and end values: float, Vector2, Vector3 or Color for ValueTo, Vector3 otherwise.
        object from, to;
        Vector3 applied;

        #region Public API

        public static Hashtable Hash(params object[] args)
        {
            var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
            // With an odd count the last argument is dropped here; iTween's Hash logs an error and
            // returns null instead.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                table[args[i]] = args[i + 1];
            }
            return table;
        }

        public static void ValueTo(GameObject target, Hashtable args)
        {
            Launch(target, args, Kind.Value);
        }

        public static void ScaleTo(GameObject target, Hashtable args)
        {
            Launch(target, args, Kind.ScaleTo);
        }

        /// <summary>
        /// Puts the object at the given scale at once and tweens it back to its current scale.
        /// </summary>
        public static void ScaleFrom(GameObject target, Hashtable args)
        {
            args = Clean(args);
            Vector3 current = target.transform.localScale;
            target.transform.localScale = AxisValues(args, "scale", current);
            args["scale"] = current;
            args.Remove("x");
            args.Remove("y");
            args.Remove("z");
            Launch(target, args, Kind.ScaleTo);
        }

        public static void MoveTo(GameObject target, Hashtable args)
        {
            Launch(target, args, Kind.MoveTo);
        }

        public static void MoveBy(GameObject target, Hashtable args)
        {
            Launch(target, args, Kind.MoveBy);
        }

        public static void RotateTo(GameObject target, Hashtable args)
        {
            Launch(target, args, Kind.RotateTo);
        }

        public static void RotateBy(GameObject target, Hashtable args)
        {
            Launch(target, args, Kind.RotateBy);
        }

        public static void ShakeRotation(GameObject target, Hashtable args)
        {
            Launch(target, args, Kind.Shake);
        }

        /// <summary>
        /// Stops every tween on the object (not on its children).
        /// </summary>
        public static void Stop(GameObject target)
        {
            foreach (iTween tween in target.GetComponents<iTween>())
            {
                tween.Dispose();
            }
        }

        public static void StopByName(GameObject target, string name)
        {
            foreach (iTween tween in target.GetComponents<iTween>())
            {
                if (tween.tweenName == name)
                {
                    tween.Dispose();
                }
            }
        }

        #endregion

        #region Launch

        static Hashtable Clean(Hashtable args)
        {
            var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
            foreach (DictionaryEntry entry in args)
            {
                table[entry.Key.ToString()] = entry.Value;
            }
            return table;
        }

        static void Launch(GameObject target, Hashtable args, Kind kind)
        {
            args = Clean(args);
            var tween = target.AddComponent<iTween>();
            tween.kind = kind;
            tween.args = args;
            tween.tweenName = args["name"] as string;
            // Only time sets the length here; a speed entry is ignored, whereas iTween works the
            // time out from speed.
            tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
            tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
            tween.easeType = ParseEnum(args["easetype"], EaseType.easeOutExpo);
            tween.loopType = ParseEnum(args["looptype"], LoopType.none);
            tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];
            tween.ignoreTimeScale = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
        }

        static T ParseEnum<T>(object value, T fallback) where T : struct
        {
            if (value is T typed)
            {
                return typed;
            }
            if (value is string text)
            {
                // An unknown name throws ArgumentException here; iTween warns and falls back to
                // its default.
                return (T)Enum.Parse(typeof(T), text, true);
            }
            return fallback;
        }

        /// <summary>
        /// The Vector3 under key, else the given axes (x, y, z) replaced in current.
        /// </summary>
        static Vector3 AxisValues(Hashtable args, string key, Vector3 current)
        {
            if (args[key] is Vector3 vector)
            {
                return vector;
            }
            if (args.Contains("x")) current.x = Convert.ToSingle(args["x"]);
            if (args.Contains("y")) current.y = Convert.ToSingle(args["y"]);
            if (args.Contains("z")) current.z = Convert.ToSingle(args["z"]);
            return current;
        }

        static object ValueOf(object value)
        {
            if (value is Vector2 || value is Vector3 || value is Color)
            {
                return value;
            }
            return Convert.ToSingle(value);
        }

        #endregion

        #region Running

        void Update()
        {
            if (stopped)
            {
                return;
            }
            float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (!running)
            {
                waited += dt;
                if (waited < delay)
                {
                    return;
                }
                TweenStart();
                if (stopped)
                {
                    return;
                }
            }
            else
            {
                elapsed += dt;
            }

            float percentage = time > 0 ? Mathf.Clamp01(elapsed / time) : 1f;
            float p = reverse ? 1f - percentage : percentage;
            Apply(p);
            if (kind == Kind.Value)
            {
                CallBack("onupdate", Current(p));
            }
            else if (args.Contains("onupdate"))
            {
                CallBack("onupdate", args["onupdateparams"]);
            }

            if (percentage >= 1f)
            {
                TweenComplete();
            }
        }

        void TweenStart()
        {
            running = true;
            elapsed = 0;
            CallBack("onstart", args["onstartparams"]);
            if (stopped || looped)
            {
                return;
            }
            ConflictCheck();
            Transform t = transform;
            switch (kind)
            {
                case Kind.Value:
                    from = ValueOf(args["from"]);
                    to = ValueOf(args["to"]);
                    break;
                case Kind.MoveTo:
                    from = isLocal ? t.localPosition : t.position;
                    to = AxisValues(args, "position", (Vector3)from);
                    break;
                case Kind.ScaleTo:
                    from = t.localScale;
                    to = AxisValues(args, "scale", (Vector3)from);
                    break;
                case Kind.RotateTo:
                    from = isLocal ? t.localEulerAngles : t.eulerAngles;
                    Vector3 target = AxisValues(args, "rotation", (Vector3)from);
                    Vector3 start = (Vector3)from;
                    to = new Vector3(start.x + DeltaAngle(start.x, target.x), start.y + DeltaAngle(start.y, target.y),
                        start.z + DeltaAngle(start.z, target.z));
                    break;
                case Kind.MoveBy:
                    to = AxisValues(args, "amount", Vector3.zero);
                    applied = Vector3.zero;
                    break;
                case Kind.RotateBy:
                    to = AxisValues(args, "amount", Vector3.zero) * 360f;
                    applied = Vector3.zero;
                    break;
                case Kind.Shake:
                    from = t.localEulerAngles;
                    to = AxisValues(args, "amount", Vector3.zero);
                    break;
            }
        }

        /// <summary>
        /// A tween of the same kind that starts on the object replaces the one already running.
        /// </summary>
        void ConflictCheck()
        {
            if (kind == Kind.Value)
            {
                return;
            }
            foreach (iTween other in GetComponents<iTween>())
            {
                if (other != this && other.running && !other.stopped && other.kind == kind)
                {
                    other.Dispose();
                }
            }
        }

        void TweenComplete()
        {
            if (loopType == LoopType.none)
            {
                Dispose();
            }
            else
            {
                if (loopType == LoopType.pingPong)
                {
                    reverse = !reverse;
                }
                else
                {
                    Apply(0f);
                }
                // The next round waits the delay again and keeps its start and end values.
                running = false;
                looped = true;
                waited = 0;
            }
            CallBack("oncomplete", args["oncompleteparams"]);
        }

        void Dispose()
        {
            stopped = true;
            Destroy(this);
        }

        #endregion

        #region Applying values

        object Current(float p)
        {
            float e = p >= 1f ? 1f : p <= 0f ? 0f : Ease(easeType, p);
            if (from is float f)
            {
                return f + ((float)to - f) * e;
            }
            if (from is Vector2 v2)
            {
                return v2 + ((Vector2)to - v2) * e;
            }
            if (from is Color c)
            {
                return c + ((Color)to - c) * e;
            }
            if (from is Vector3 v3)
            {
                return v3 + ((Vector3)to - v3) * e;
            }
            return (Vector3)to * e;
        }

        void Apply(float p)
        {
            Transform t = transform;
            switch (kind)
            {
                case Kind.MoveTo:
                    if (isLocal) t.localPosition = (Vector3)Current(p);
                    else t.position = (Vector3)Current(p);
                    break;
                case Kind.ScaleTo:
                    t.localScale = (Vector3)Current(p);
                    break;
                case Kind.RotateTo:
                    if (isLocal) t.localEulerAngles = (Vector3)Current(p);
                    else t.eulerAngles = (Vector3)Current(p);
                    break;
                case Kind.MoveBy:
                case Kind.RotateBy:
                    Vector3 offset = (Vector3)Current(p);
                    if (kind == Kind.MoveBy) t.Translate(offset - applied);
                    else t.Rotate(offset - applied);
                    applied = offset;
                    break;
                case Kind.Shake:
                    // Random offsets up to the amount on each axis, dying away; the end puts the
                    // rotation back.
                    Vector3 amount = (Vector3)to * (1f - p);
                    t.localEulerAngles = (Vector3)from + (p >= 1f ? Vector3.zero : new Vector3(
                        UnityEngine.Random.Range(-amount.x, amount.x),
                        UnityEngine.Random.Range(-amount.y, amount.y),
                        UnityEngine.Random.Range(-amount.z, amount.z)));
                    break;
            }
        }

        static float DeltaAngle(float current, float target)
        {
            float delta = (target - current) % 360f;
            if (delta > 180f) delta -= 360f;
            if (delta < -180f) delta += 360f;
            return delta;
        }

        /// <summary>
        /// Robert Penner's easing equations over 0..1.
        /// </summary>
        static float Ease(EaseType type, float t)
        {
            const float s = 1.70158f;
            switch (type)
            {
                case EaseType.easeInQuad:
                    return t * t;
                case EaseType.easeOutQuad:
                    return -t * (t - 2f);
                case EaseType.easeInSine:
                    return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case EaseType.easeOutSine:
                    return Mathf.Sin(t * Mathf.PI / 2f);
                case EaseType.easeInOutSine:
                    return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
                case EaseType.easeOutExpo:
                    return 1f - (float)Math.Pow(2f, -10f * t);
                case EaseType.easeInOutExpo:
                    t *= 2f;
                    if (t < 1f) return 0.5f * (float)Math.Pow(2f, 10f * (t - 1f));
                    return 0.5f * (2f - (float)Math.Pow(2f, -10f * (t - 1f)));
                case EaseType.easeInBack:
                    return t * t * ((s + 1f) * t - s);
                case EaseType.easeOutBack:
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                case EaseType.easeInOutBack:
                    const float s2 = s * 1.525f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * (t * t * ((s2 + 1f) * t - s2));
                    t -= 2f;
                    return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
                default:
                    return t;
            }
        }

        #endregion

        void CallBack(string callback, object param)
        {
            if (!(args[callback] is string method))
            {
                return;
            }
            GameObject target = args[callback + "target"] as GameObject;
            if (!args.Contains(callback + "target"))
            {
                target = gameObject;
            }
            if (target == null)
            {
                return;
            }
            if (param == null)
            {
                target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
