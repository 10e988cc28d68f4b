/*
 * Shakes the camera to the beat while a level is played: every beat the camera is thrown a little
 * off its place for a short moment and comes back. isStoped stops it (pause, game over);
 * ShakeCamera starts it again.
 */
using System.Collections;
using UnityEngine;

public class CameraShakeEffect : MonoBehaviour
{
    public bool isStoped;

    [SerializeField]
    private float beatInterval = 0.5f;
    [SerializeField]
    private float shakeDuration = 0.1f;
    [SerializeField]
    private float shakeMagnitude = 0.05f;

    private Vector3 startPosition;
    private Coroutine shaking;

    private void Awake()
    {
        startPosition = transform.position;
    }

    private void Start()
    {
        ShakeCamera();
    }

    public void ShakeCamera()
    {
        if (shaking != null)
        {
            StopCoroutine(shaking);
        }
        shaking = StartCoroutine(Shake());
    }

    private IEnumerator Shake()
    {
        while (!isStoped)
        {
            float shakeTime = 0f;
            while (shakeTime < shakeDuration && !isStoped)
            {
                transform.position = startPosition + (Vector3)ExtensionMethods.GetRandomVector(shakeMagnitude);
                shakeTime += Time.deltaTime;
                yield return null;
            }

            transform.position = startPosition;
            yield return new WaitForSeconds(beatInterval);
        }

        transform.position = startPosition;
        shaking = null;
    }
}
