/*
 * On each enable, plays every particle system on this object and its children, then deactivates
 * the object after the first system's start lifetime. It is not destroyed, so it can be enabled
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyParticlesAfterEmission : MonoBehaviour
{
    ParticleSystem[] particleSystems;

    void Awake()
    {
        // The list is cached once, so particle systems added later are not included.
        particleSystems = GetComponentsInChildren<ParticleSystem>();
    }

    void OnEnable()
    {
        for (int i = 0; i < particleSystems.Length; i++)
        {
            particleSystems[i].Play();
        }

        // Only the first system's lifetime sets the delay. With no particle system present this
        // index throws.
        StartCoroutine(DestroyAfter(particleSystems[0].startLifetime));
    }

    IEnumerator DestroyAfter(float duration)
    {
        yield return new WaitForSeconds(duration);
        this.gameObject.SetActive(false);
    }
}
