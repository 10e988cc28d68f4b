// What the engine's physics and animation clips would send, which the stand-in does not simulate:
// OnTriggerEnter2D/OnTriggerExit2D between a body's box collider and the boxes it overlaps, and the
// states of the animators that a prefab's Clips describe (an enemy's death among them).
using Action = System.Action<UnityEngine.StateMachineBehaviour, UnityEngine.Animator>;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Contacts
{
    static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
    static HashSet<Collider2D> present = new HashSet<Collider2D>();

    public static void Deliver()
    {
        // A box made in this frame meets others from the next one, after its Start, as in the engine's physics step.
        var boxes = new HashSet<Collider2D>(Object.FindObjectsOfType<BoxCollider2D>());
        var now = new HashSet<(Collider2D, Collider2D)>();
        foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
        {
            var box = body.GetComponent<BoxCollider2D>();
            if (box == null || !box.enabled || !present.Contains(box)) continue;
            Vector3 scale = box.transform.lossyScale;
            var size = new Vector2(box.size.x * Mathf.Abs(scale.x), box.size.y * Mathf.Abs(scale.y));
            foreach (var other in Physics2D.OverlapBoxAll((Vector2)box.transform.position + box.offset, size, 0))
                if (other != box && present.Contains(other) && !now.Contains((other, box))) now.Add((box, other));
        }
        foreach (var (a, b) in now.Where(pair => !touching.Contains(pair)).ToList())
        {
            a.SendMessage("OnTriggerEnter2D", b);
            b.SendMessage("OnTriggerEnter2D", a);
        }
        foreach (var (a, b) in touching.Where(pair => !now.Contains(pair) && pair.Item1 != null && pair.Item2 != null).ToList())
        {
            a.SendMessage("OnTriggerExit2D", b);
            b.SendMessage("OnTriggerExit2D", a);
        }
        touching = now;
        present = boxes;

        foreach (var clips in Object.FindObjectsOfType<Clips>()) clips.Play();
    }
}

// The states of an animator's controller, as far as its scripts see them: each is entered when its trigger
// is set or its bool turns true ("!name": turns false; "^name": a trigger the code sets as a bool, which the
// state takes), and left after its length (while the bool holds it plays again). Its behaviours (of that
// type, and with that action where one is named) are entered, moved and left with it; "then" names a state
// ("Type Action") whose behaviours are entered as it ends, "message" an animation event sent at its end. A
// state with no "when" plays from the object's enabling.
public class Clips : MonoBehaviour
{
    [System.Serializable]
    public class Clip
    {
        public string when, state, action, then, message;
        public float length;
        [System.NonSerialized] public float left = -1;
        [System.NonSerialized] public bool last;
    }

    public List<Clip> clips = new List<Clip>();

    public Clips Add(string when, string state, float length, string action = null, string then = null, string message = null)
    {
        clips.Add(new Clip { when = when, state = state, length = length, action = action, then = then, message = message });
        return this;
    }

    void OnEnable()
    {
        foreach (var clip in clips) clip.left = clip.when == "" ? clip.length : -1;
        Call(clips.Where(c => c.when == ""), (b, a) => b.OnStateEnter(a, default(AnimatorStateInfo), 0));
    }

    public void Play()
    {
        var animator = GetComponent<Animator>();
        var set = clips.Where(c => animator.IsTriggerSet(c.when)).Select(c => c.when).ToList();
        foreach (var clip in clips.Where(c => c.when != ""))
        {
            string name = clip.when.TrimStart('!', '^');
            bool on = animator.GetBool(name), started = set.Contains(name) || (clip.when[0] == '^' ? on : name != clip.when ? clip.last && !on : on && !clip.last);
            clip.last = on;
            animator.ResetTrigger(name);
            if (clip.left < 0 && started)
            {
                if (clip.when[0] == '^') animator.SetBool(name, false);
                clip.left = clip.length;
                Call(new[] { clip }, (b, a) => b.OnStateEnter(a, default(AnimatorStateInfo), 0));
            }
        }
        foreach (var clip in clips.Where(c => c.left >= 0))
        {
            Call(new[] { clip }, (b, a) => b.OnStateMove(a, default(AnimatorStateInfo), 0));
            if ((clip.left -= Time.deltaTime * animator.speed) > 0) continue;
            clip.left = -1;
            Call(new[] { clip }, (b, a) => b.OnStateExit(a, default(AnimatorStateInfo), 0));
            if (clip.then != null) Call(new[] { new Clip { state = clip.then.Split(' ')[0], action = clip.then.Split(' ')[1] } }, (b, a) => b.OnStateEnter(a, default(AnimatorStateInfo), 0));
            if (clip.message != null) SendMessage(clip.message);
            if (clip.when != "" && clip.when[0] != '!' && animator.GetBool(clip.when)) clip.last = false;
            if (!gameObject.activeInHierarchy) return;
        }
    }

    void Call(IEnumerable<Clip> states, Action call)
    {
        var animator = GetComponent<Animator>();
        foreach (var clip in states.ToList())
            foreach (var behaviour in animator.GetBehaviours<StateMachineBehaviour>().Where(b => b.GetType().Name == clip.state
                && (clip.action == null || b.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic).Any(f => clip.action == f.GetValue(b)?.ToString()))))
                call(behaviour, animator);
    }
}
