/*
 * Handles the tramp's trips between walking and a bench, chosen by the Type field. Entering a
 * state starts the walking logic, hides the tramp, or puts it to sleep. Per-move calls ease the
 * scale between 0.38 and 0.65. Leaving the wake-up state starts the climb back up.
 */
using UnityEngine;

public class SMBTramp : StateMachineBehaviour
{
    public enum Type
    {
        Walking,
        WakeUp,
        GoingToBench,
        SetSleeping
    }
    public Type type;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (type == Type.Walking)
        {
            animator.GetComponent<EnemyTrampAI>().WalkingEnter();
        }

        if (type == Type.GoingToBench)
        {
            animator.GetComponent<TrampRendererManager>().SetRenderersActive(false);
            // The collider is switched off together with the renderers, so the hidden tramp takes
            // no collisions.
            animator.GetComponent<EnemyCore>()._Collider2D.enabled = false;            
        }

        if (type == Type.SetSleeping)
        {
            // Falling asleep after returning to the bench ends the tramp event; other routes into
            // sleep do not end it.
            if (animator.GetComponent<EnemyTrampAI>().trampState == EnemyTrampAI.TrampState.ReturningToBench)
            {
                FindObjectOfType<GameEventTrampController>().FinishEvent();
            }
            animator.GetComponent<EnemyTrampAI>().trampState = EnemyTrampAI.TrampState.Sleeping;

            animator.transform.localScale = Vector3.one * 0.38f;
        }
    }
    public override void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (type == Type.WakeUp)
        {
            // Grows by 1% per call until x is within 0.05 of 0.65, then snaps to 0.65. Starting
            // from 0.38, this takes about 46 calls and reaches about 0.60 before the snap.
            if (Mathf.Abs(animator.transform.localScale.x - 0.65f) > 0.05f)
            {
                animator.transform.localScale *= 1.01f;
            }
            else
            {
                animator.transform.localScale = Vector3.one * 0.65f;

            }
        }

        if (type == Type.GoingToBench)
        {
            // Shrinks by the same factor until x is within 0.05 of 0.38, then snaps to exactly
            // 0.38.
            if (Mathf.Abs(animator.transform.localScale.x - 0.38f) > 0.05f)
            {
                animator.transform.localScale *= (1f / 1.01f);
            }
            else
            {
                animator.transform.localScale = Vector3.one * 0.38f;
            }
        }
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (type == Type.WakeUp)
        {
            animator.GetComponent<EnemyTrampMovement>().SetComingUp(0.65f);
        }
    }
}
