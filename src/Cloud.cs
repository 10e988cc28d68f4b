/*
 * Plays a storm: on enable the cloud slows from speed 2 while the grey background darkens. Once it
 * has stopped, it reveals one thunderbolt every 2 seconds. After the last one it speeds back up to
 * the left while the background clears, then deactivates 10 seconds later. OnDisable returns it to
 * its first position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cloud : MonoBehaviour {

    [SerializeField] GameObject greyBackground;
    SpriteRenderer spriteRenderer;
    [SerializeField] GameObject[] thunderBolts = new GameObject[3];

    float cloudSpeed = 2f;
    Vector3 startPosition;
    float strenght;

    bool isStopping = true;
    float intervalTimer = 0;
    float thunderBoltInterval = 2;
    int thunderBoltIndex = 0;

    void Start() {
        // strenght is 0.2, so slowing from 2 to 0 takes about 10 seconds.
        strenght = cloudSpeed / 10;
        // Start runs only once, so every later disable restores this first position.
        startPosition = transform.position;
        spriteRenderer = greyBackground.GetComponent<SpriteRenderer>();
    }

    private void OnEnable() {
        cloudSpeed = 2f;
        intervalTimer = 0;
        thunderBoltIndex = 0;
        isStopping = true;
    }

    private void OnDisable() {
        transform.position = startPosition;
    }

    private void Update() {
        if (!isStopping) {
            StartCloud();
            BackToNormalBackground();
        } else if (isStopping && cloudSpeed > 0) {
            StopCloud();
            MakeDarkBackground();
        } else if(isStopping && cloudSpeed <= 0) {
            intervalTimer += Time.deltaTime;
            if(intervalTimer > thunderBoltInterval) {
                RevealThunderbolt();
            }
        }
        transform.position += Vector3.left * cloudSpeed * Time.deltaTime;
    }

    void StopCloud() {
        cloudSpeed -= strenght * Time.deltaTime;
    }

    void StartCloud() {
        cloudSpeed += strenght * Time.deltaTime; 
    }

    void MakeDarkBackground() {
        var alpha = spriteRenderer.color.a;
        alpha += 0.1f * Time.deltaTime;
        // Alpha rises 0.1 per second and is only written while the new value is at most 0.5, so it
        // levels off just below half.
        if(alpha <= 0.5f) {
            Color color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, 
                spriteRenderer.color.b, alpha);
            spriteRenderer.color = color;
        }
    }

    void BackToNormalBackground() {
        var alpha = spriteRenderer.color.a;
        if(alpha > 0) {
            alpha -= 0.1f * Time.deltaTime;
            Color color = new Color(spriteRenderer.color.r, spriteRenderer.color.g,
                spriteRenderer.color.b, alpha);
            spriteRenderer.color = color;
        }
    }

    void RevealThunderbolt() {
        intervalTimer = 0;
        // With three bolts they appear at 2, 4 and 6 seconds after stopping. At 8 seconds the
        // cloud starts leaving.
        if(thunderBoltIndex < thunderBolts.Length) {
            thunderBolts[thunderBoltIndex].SetActive(true);
            thunderBoltIndex++;
        } else {
            isStopping = false;
            StartCoroutine(DisableObject());
        }
    }

    IEnumerator DisableObject() {
        yield return new WaitForSeconds(10);
        gameObject.SetActive(false);
    }
}
