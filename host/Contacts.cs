// What the engine's physics and animation clips would send, which the stand-in does not simulate:
// OnTriggerEnter2D/OnTriggerExit2D between a body's box collider and the boxes it overlaps, and the
// end of an enemy's death animation once its "die" trigger is set.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Contacts
{
    static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    public static void Deliver()
    {
        var now = new HashSet<(Collider2D, Collider2D)>();
        foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
        {
            var box = body.GetComponent<BoxCollider2D>();
            if (box == null || !box.enabled) continue;
            Vector3 scale = box.transform.lossyScale;
            var size = new Vector2(box.size.x * Mathf.Abs(scale.x), box.size.y * Mathf.Abs(scale.y));
            foreach (var other in Physics2D.OverlapBoxAll((Vector2)box.transform.position + box.offset, size, 0))
                if (other != box && !now.Contains((other, box))) now.Add((box, other));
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

        foreach (var animator in Object.FindObjectsOfType<Animator>())
        {
            if (!animator.IsTriggerSet("die")) continue;
            animator.ResetTrigger("die");
            animator.ExitState<EnemyDie>();
        }
    }
}
