/*
 * Still counts and clamps health points like the base class, but fills the health GUI from
 * Dracula's bat count, so the bar reads BatNumber out of maxBatNumber.
 */
using UnityEngine;

/// <summary>
/// Cares about Dracula's health animation due to taking damage.
/// </summary>
[RequireComponent(typeof(EnemyCore))]
public class DraculaHealth : EnemyHealth
{
    private DraculaController draculaController;
    
    public override void Awake()
    {
        base.Awake();
        // The controller is looked up after base.Awake, so it is ready before any GUI update reads
        // the bat count.
        draculaController = GetComponent<DraculaController>();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        UpdateEnemyHealth(0f);
    }

    public override void UpdateEnemyHealth(float projectileDamage)
    {
        currentHealthPoints -= projectileDamage;
        if (currentHealthPoints < 0)
            currentHealthPoints = 0;

        enemyHealthGUI.UpdateHealthGUI(draculaController.BatNumber, draculaController.maxBatNumber);
    }
}
