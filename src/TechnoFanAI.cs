/*
 * Land enemy that cannot move while attacking; the attacking flag is cleared on each enable.
 */
using UnityEngine;

public class TechnoFanAI : LandEnemyAI
{
    [HideInInspector] public bool isAttacking;

    private void OnEnable()
    {
        isAttacking = false;
    }
    public override bool CanMove()
    { 
        return base.CanMove() && !isAttacking; 
    }
}
