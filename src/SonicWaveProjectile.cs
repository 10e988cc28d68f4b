/*
 * Projectile fired by the sonic wave arrow. It turns toward the mouse position read at start,
 * flies that way at speed 5, and damages and stuns enemies it touches. It is destroyed on leaving
 * the background.
 */
using UnityEngine;

public class SonicWaveProjectile : MonoBehaviour
{
    private float damage = 7;
    private float stunTime = 1;

    private float projectileAngle;
    private float speed = 5;
    private Vector3 targetWorldMousePosition;
    private Vector2 shootDirection;
    private Transform pointShoot;
    private Rigidbody2D shotRigidbody;

    void Start()
    {
        shotRigidbody = GetComponent<Rigidbody2D>();
        // Shooting, which was disabled when the skill was activated, comes back once the shot
        // exists.
        PlayerController.canShoot = true;
        targetWorldMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        SetProjectilePosition();
    }
    private void SetProjectilePosition()
    {
        pointShoot = transform;
        // The vector runs from the mouse to the shot, and adding 90 degrees makes transform.up
        // point toward the mouse. With the mouse straight to the right, the angle is 180, z
        // becomes 270, and up is (1, 0).
        shootDirection = pointShoot.transform.position - targetWorldMousePosition;
        projectileAngle = Mathf.Atan2(shootDirection.y, shootDirection.x) * Mathf.Rad2Deg;
        pointShoot.eulerAngles = new Vector3(0, 0, projectileAngle + 90);
        transform.eulerAngles = pointShoot.eulerAngles;
        transform.position = pointShoot.position;
    }
    private void Update()
    {
        shotRigidbody.velocity = transform.up * speed;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("enemy"))
        {
            other.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(damage, stunTime, 0, 0);
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Background"))
        {
            Destroy(gameObject);
        }
    }
}
