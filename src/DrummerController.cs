/*
 * Fires the drummer's normal projectile and, from upgrade level 1 upward, a periodic bubble
 * projectile. The level is read from saved musician data in OnEnable. SetProjectiles registers
 * pooled prefabs and sets the bubble interval, and Update and Attack swap currentProjectile
 * between the two attacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrummerController : PlayerController {

    int drummerLevel;
    float bubbleTimer;
    float bubbleInterval;
    const float bubbleAttackBase = 20f;
    bool canBubble;

    private void OnEnable() {
        PlayerProgress.LoadMusicians();
        drummerLevel = SavedUnlockedMusicians.instance.currentUpgradeDrummer;
    }

    protected override void SetProjectiles() {
        if (drummerLevel < 1) {          
            Pool.instance.RegisterObjectPrefab(attacksList[0], 2);
        }
        else {
            Pool.instance.RegisterObjectPrefab(attacksList[0], 2);
            Pool.instance.RegisterObjectPrefab(attacksList[1], 8);
            canBubble = true;

            // The interval shrinks with level: level 1 gives 20 seconds and level 4 gives 5.
            bubbleInterval = bubbleAttackBase / drummerLevel;
        }
        
        currentProjectile = attacksList[0];
    }

    protected override void Update() {
        base.Update();

        bubbleTimer += Time.deltaTime;
        // Shoot is called every frame with the current projectile. When the timer reaches the
        // interval, the bubble is selected and Shoot is called a second time.
        Shoot();

        if (bubbleTimer >= bubbleInterval && canBubble) {
            currentProjectile = attacksList[1];
            Shoot();
            bubbleTimer = 0;
        }
    }

    protected override void Attack() {
        base.Attack();
        // Switches back to the normal projectile after each attack, so the bubble is used only for
        // the attack that selected it.
        currentProjectile = attacksList[0];
    }
}
