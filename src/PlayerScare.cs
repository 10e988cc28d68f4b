using UnityEngine;

/// <summary>
/// A class for musician behavior on getting a scare attack.
/// </summary>
[RequireComponent(typeof(PlayerController))]
public class PlayerScare : MonoBehaviour
{
    /// <summary>
    /// Sets musician scared.
    /// </summary>
    /// <param name="scared">If set to <c>true</c> scared.</param>
    public void SetScared(bool scared)
    {
        Animator animator = GetComponent<Animator>();
        animator.SetBool("getsScared", scared);
        animator.SetBool("getsBrave", !scared);
        if (scared)
            GetComponent<PlayerController>().MusicianIsScared = true;
    }
}
