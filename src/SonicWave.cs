/*
 * Aiming arrow for the sonic wave skill. Each frame it points at the mouse, stretches with
 * distance and keeps its x fixed. Releasing the left button fires an orb projectile and removes
 * the arrow.
 */
using UnityEngine;

public class SonicWave : MonoBehaviour
{
    [SerializeField] private GameObject orbWaveProjectile;
    private float arrowLengthDistance;
    private Vector2 startPosition;
    private float localScaleRatio = 7;

    private void Start()
    {
        // startPosition lies half the sprite width to the left of the spawn point.
        startPosition = new Vector2(transform.position.x - (GetComponent<SpriteRenderer>().bounds.size.x / 2), transform.position.y);
        gameObject.transform.position = startPosition;
    }
    private void Update()
    {
        SetArrowScale();
        SetArrowRotation();
        // Only x is pinned; y keeps whatever value it had.
        transform.position = new Vector2(startPosition.x, transform.position.y);

        if (Input.GetMouseButtonUp(0))
        {
            SpawnSonicWaveProjectile();
            Destroy(gameObject);
        }
    }
    private void SpawnSonicWaveProjectile()
    {
        GameObject orbWave = Instantiate(orbWaveProjectile, transform.position, transform.rotation);
        orbWave.transform.position = new Vector2(transform.position.x, transform.position.y);
    }
    private void SetArrowRotation()
    {
        Vector2 mouseWorldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        float angleTowardsMouse = Mathf.Atan2(mouseWorldPosition.y - transform.position.y, mouseWorldPosition.x - transform.position.x);
        transform.rotation = Quaternion.Euler(0, 0, angleTowardsMouse * Mathf.Rad2Deg);
    }
    private void SetArrowScale()
    {
        Vector2 endPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        arrowLengthDistance = Vector2.Distance(startPosition, endPosition);
        // The length divided by 7 gives the x scale, so a mouse 14 units away makes it 2.
        transform.localScale = new Vector2((arrowLengthDistance / localScaleRatio), transform.localScale.y);
    }
}
