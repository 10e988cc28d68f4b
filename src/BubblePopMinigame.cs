/*
 * Spins a clickable bubble and drives its pop animation through two opposing animator bools; the
 * first pop after each enable counts once toward the PopBubbles contract goal, and later pops only
 * replay the animation.
 */
using UnityEngine;

public class BubblePopMinigame : MonoBehaviour
{
    private Animator animator;
    private bool isClicked;
    private float rotationSpeed = 20f;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        // Turns the bubble about the negative Z axis at rotationSpeed degrees per second (20 by
        // default), independent of frame rate.
        transform.Rotate(Vector3.back * Time.deltaTime * rotationSpeed);
    }

    private void OnEnable()
    {
        animator.enabled = true;
        isClicked = false;
    }

    public void BubblePop()
    {
        AnimationPop(true);
        if(!isClicked)
        {
            Contracts.ContractsManager.instance.IncrementGoal(Contracts.GoalType.PopBubbles);
        }
        
        isClicked = true;
    }

    public void ResetAnimation()
    {
        if(animator.isInitialized)
        {
            AnimationPop(false);
        }
    }

    private void AnimationPop(bool wasPopped)
    {
        animator.SetBool("bubblePop", wasPopped);
        animator.SetBool("bubbleWasPopped", !wasPopped);
    }

}
