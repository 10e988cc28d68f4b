/*
 * Blocks the clown car's movement once clowns start getting off, and triggers the getoff
 * animation. OnEnable clears that trigger and the flag, so a reused car starts fresh.
 */
using UnityEngine;

public class EnemyClownCarAI : EnemyAIBase
{
    [HideInInspector] public bool clownsAreGettingOff;

    void OnEnable()
    {
        GetComponent<Animator>().ResetTrigger("getoff");
        clownsAreGettingOff = false;
    }

    public void SetClownGettingOff()
    {
        clownsAreGettingOff = true;
        enemyCore._Animator.SetTrigger("getoff");
    }

    public override bool CanMove()
    {
        return AreModifiersEmpty() && !clownsAreGettingOff;
    }
}
