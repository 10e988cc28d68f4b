/*
 * Runs a summoned drummer's visit. Each time the object is enabled, it plays its audio, registers
 * as a repeller, and drops from its position to stopPoint. After landing it hits all living,
 * active enemies every 2 seconds. Ten seconds after landing it triggers the jump animation, rises
 * from 0.5 seconds later, and is disabled 2 seconds after that, returning to its original position
 * for the next activation.
 */
using System.Collections;
using UnityEngine;

public class Yamato : MonoBehaviour {
    [SerializeField] private Transform stopPoint;

    private Vector3 startPosition;
    private Animator animator;
    private float cooldownTimer;

    private bool landed;
    private bool isJumping;

    private float verticalSpeed = 25;
    private float hitCooldown = 2f;
    private const float yamatoDamage = 2f;
    private const float yamatoTimeStop = 1f;
    private const string FINISH_SKILL_ANIMATION = "FinishSkill";
    
    private const string ANIMATION_JUMP_NAME = "canJump";

    private void Start()
    {
        // Captured once, so every visit resets to this spot.
        startPosition = transform.position;
        animator = GetComponent<Animator>();
    }

    private void OnEnable() {
        GetComponent<AudioSource>().Play();
        // Flags and timer are reset on each enable so the object can be reused.
        landed = false;
        isJumping = false;
        cooldownTimer = 0f;
        EnemyConstraintsAndRepelling.others.Add(gameObject);
    }

    private void OnDisable() {
        EnemyConstraintsAndRepelling.others.Remove(gameObject);
    }


    private void Update() {
        if(landed) {
            if(!isJumping) 
            {
                PlayDrums();
                return;
            }
            MoveVertically(Vector3.up);
        } else
        {
            // Falls until its world y reaches stopPoint, then snaps exactly onto it. Setting
            // landed ensures the coroutine starts only once per visit.
            if(transform.position.y > stopPoint.position.y) 
            {
                MoveVertically(Vector3.down);
            } else {
                    landed = true;
                    transform.position = stopPoint.position;
                    StartCoroutine(DeactivateYamato());
                
            }
        }
    }

    private void MoveVertically(Vector3 direction) {
        transform.localPosition += direction * verticalSpeed * Time.deltaTime;
    }

    private void PlayDrums() {
        cooldownTimer += Time.deltaTime;
        // The comparison is strict, so the first hit comes just over 2 seconds after landing, then
        // about every 2 seconds until the jump.
        if(cooldownTimer > hitCooldown) {
            cooldownTimer = 0f;
            HitEnemies();
        }
    }

    private void HitEnemies() {
        var enemies = FindObjectsOfType<EnemyCore>();
        for(var i = 0; i < enemies.Length; ++i) {
            if(CanHitEnemy(enemies[i])) {
                enemies[i]._EnemyController.ProjectileHitEnemy(yamatoDamage, yamatoTimeStop, 0, 0);
            }
        }
    }

    /// <summary>
    /// Skips destroyed, inactive or dead enemies.
    /// </summary>
    private static bool CanHitEnemy(EnemyCore enemyCore) {
        return enemyCore != null && enemyCore.gameObject.activeInHierarchy && enemyCore.IsAlive();
    }

    IEnumerator DeactivateYamato() {
            yield return new WaitForSeconds(10);
            animator.SetTrigger(ANIMATION_JUMP_NAME);
            yield return new WaitForSeconds(0.5f);
            isJumping = true;
            yield return new WaitForSeconds(2f);

            gameObject.SetActive(false);
            transform.position = startPosition;
        
    }
}
