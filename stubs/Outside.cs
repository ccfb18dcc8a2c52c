// Stand-ins for the outside assets the game uses: the on-screen touch controls (ETCInput,
// ETCButton), the horse asset (HorseController, Rider) and the tween library (DG.Tweening).
using System.Collections.Generic;
using UnityEngine;

/// <summary>The host's part presses and releases buttons; down and up last one frame.</summary>
public static class ETCInput
{
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    static readonly HashSet<string> held = new HashSet<string>();
    static readonly Dictionary<string, int> down = new Dictionary<string, int>(), up = new Dictionary<string, int>();
    internal static void Clear() { axes.Clear(); held.Clear(); down.Clear(); up.Clear(); }
    public static void SetAxis(string name, float value) => axes[name] = value;
    public static void SetButton(string name, bool pressed)
    {
        if (pressed == held.Contains(name)) return;
        if (pressed) { held.Add(name); down[name] = Time.frameCount + 1; }
        else { held.Remove(name); up[name] = Time.frameCount + 1; }
    }
    public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
    public static bool GetButton(string name) => held.Contains(name);
    public static bool GetButtonDown(string name) => down.TryGetValue(name, out var f) && f == Time.frameCount;
    public static bool GetButtonUp(string name) => up.TryGetValue(name, out var f) && f == Time.frameCount;
}

public class ETCButton : MonoBehaviour { public bool activated = true; }
public class HorseController : MonoBehaviour { public bool Death, Mounted; }
public class Rider : MonoBehaviour { public bool Mounted, IsInHorse; }

namespace DG.Tweening
{
    public enum Ease { Linear }

    public class Tween
    {
        internal bool killed;
        internal virtual void Update(float dt) { }
        /// <summary>
        /// The complete flag is ignored: DOTween's Kill(true) first moves the tween to its end
        /// state, while here a killed jump stops where it is.
        /// </summary>
        public void Kill(bool complete = false) { killed = true; (this as Sequence)?.tweens.ForEach(t => t.killed = true); }
        public void Play() { }
    }

    /// <summary>Moves the body along the jump arc over its duration, frame by frame.</summary>
    public class Tweener : Tween
    {
        readonly Rigidbody body;
        readonly Vector3 start, end;
        readonly float power, duration;
        readonly int jumps;
        float elapsed;
        internal Tweener(Rigidbody body, Vector3 end, float power, int jumps, float duration)
        {
            this.body = body; start = body.transform.position; this.end = end; this.power = power; this.jumps = jumps; this.duration = duration;
        }
        internal override void Update(float dt)
        {
            if (body == null) { killed = true; return; }
            elapsed += dt;
            float t = Mathf.Clamp01(elapsed / duration), j = t * jumps % 1;
            if (t >= 1) j = 0;
            body.MovePosition(Vector3.Lerp(start, end, t) + Vector3.up * (power * 4 * j * (1 - j)));
            if (t >= 1) killed = true;
        }
    }

    public class Sequence : Tween
    {
        internal readonly List<Tween> tweens = new List<Tween>();
        /// <summary>
        /// Only keeps the tween; each tweener already runs on its own from creation, so appended
        /// tweens move together rather than one after another as DOTween plays them.
        /// </summary>
        public Sequence Append(Tween t) { tweens.Add(t); return this; }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        public static void Init() { }
        public static Sequence Sequence() { var s = new Sequence(); active.Add(s); return s; }
        internal static void Tick(float dt)
        {
            foreach (Tween t in active.ToArray()) { if (!t.killed) t.Update(dt); if (t.killed) active.Remove(t); }
        }
        internal static Tweener Add(Tweener t) { active.Add(t); return t; }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
        public static T SetLoops<T>(this T t, int loops) where T : Tween => t;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOJump(this Rigidbody target, Vector3 endValue, float jumpPower, int numJumps, float duration) =>
            DOTween.Add(new Tweener(target, endValue, jumpPower, numJumps, duration));
    }
}
