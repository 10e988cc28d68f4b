/*
 * Drives one pooled snack from the nachos skill. Each time it is enabled it restores full opacity
 * and picks a stop height near a random enemy spawn lane, a sideways drift and a spin speed. It
 * also schedules a fade-out that deactivates it after five seconds. Update makes it fall until it
 * reaches the stop height. Enemies that touch it are stunned, and while one stays inside it on its
 * right side, the snack is pushed left at that enemy's speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Nachos : MonoBehaviour
{
    const float fallingSpeed = 10.0f;
    const float slowDownRatio = 0.25f;
    const float fadeOutSpeed = 0.1f;
    const float fadeOutThreshold = 0.01f;
    const float MAX_TOP_Y = -1.0f;
    const float BASE_ROTATION_SPEED = 250.0f;

    List<Transform> stopPoints;
    float rotationSpeed = BASE_ROTATION_SPEED;

    float stopPoint;
    float stopOffset;
    Vector3 moveOffset;
   
    /// <summary>
    /// The object is drawn from a pool and reused, so any fade or timer left from its last use is
    /// stopped first. Its alpha is also reset before the new five-second timer starts.
    /// </summary>
    void OnEnable()
    {      
        gameObject.GetOrAddComponent<ObjectFader>().Stop();
        ObjectFader.SetAlphaAll(gameObject, 1);
        StopAllCoroutines();

        stopPoint = CalculateStopPoint();  

        float randomOffX = ExtensionMethods.GetRandomOffset(-2.0f, 2.0f);
        moveOffset = new Vector3(randomOffX, 0);

        rotationSpeed = ExtensionMethods.GetRandomOffset(BASE_ROTATION_SPEED, BASE_ROTATION_SPEED + 100.0f);

        StartCoroutine(DestroyObject());
    }

    IEnumerator DestroyObject()
    {
        yield return new WaitForSeconds(5.0f);
        gameObject
            .GetOrAddComponent<ObjectFader>()
            .Run(fadeOutSpeed, fadeOutThreshold, ObjectFader.ActionAfterFadeOut.Deactivate);
    }

    float CalculateStopPoint()
    {
        stopPoints = FindObjectOfType<EnemiesManager>().SpawnPoints;
        // slowDownRatio is used here as the upper bound, so the offset falls between −0.25 and
        // 0.25.
        stopOffset = ExtensionMethods.GetRandomOffset(-0.25f, slowDownRatio);
        stopPoint = ExtensionMethods.GetRandom(stopPoints).position.y;

        stopPoint += stopOffset;

        // Caps the stop height at −1. A lane at y −0.9 with offset 0.2 would give −0.7, which is
        // clamped to −1, while a lane at −2 with offset 0.1 stops at −1.9.
        if (stopPoint > MAX_TOP_Y)
        {
            stopPoint = MAX_TOP_Y;
        }

        return stopPoint;
    }

    void Update()
    {
        if (transform.position.y > stopPoint)
        {
            Fall();
        }
    }

    void Fall()
    {
        // The fall is applied to the local position and the drift to the world position. Both
        // scale with deltaTime, so the speeds are per second.
        transform.localPosition += Vector3.down * fallingSpeed * Time.deltaTime;
        transform.position += moveOffset * Time.deltaTime;

        transform.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("enemy"))
        {
            GetComponent<AudioSource>().Play();
            EnemyControllerBase enemyControllerBase = other.GetComponent<EnemyControllerBase>();
            enemyControllerBase.StunEnemyWithProjectile(slowDownRatio);
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("enemy"))
        {
            // Only an enemy to the right pushes the snack. It moves left at the enemy's current
            // speed and vertically away from the enemy: down when the enemy is higher or level,
            // since Mathf.Sign(0) is 1.
            if (other.transform.position.x > gameObject.transform.position.x)
            {
                EnemyCore enemieCore = other.GetComponent<EnemyCore>();

                float speedX = enemieCore._EnemyMovement.CurrentMoveSpeed;
                transform.position += Time.deltaTime * new Vector3(-speedX, -speedX * Mathf.Sign(
                                          other.transform.position.y - gameObject.transform.position.y), 0);
            }
        }
    }
}
