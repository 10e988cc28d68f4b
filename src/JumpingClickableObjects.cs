/*
 * Toggles animator bools on a map button: canUpgrade follows calls whose key matches plusButtonID,
 * and canJump is set once at start only when canJump is enabled and the maximum unlocked level is
 * at least 6.
 */
using UnityEngine;

public class JumpingClickableObjects : MonoBehaviour {

    [SerializeField] private bool canJump;
    [SerializeField] private int plusButtonID;

    public void AnimatePlusButton(int musicianKey)
    {
        if (musicianKey == plusButtonID)
        {
            GetComponent<Animator>().SetBool("canUpgrade", true);
        }
    }

    public void StopPlusAnimation(int musicianKey)
    {
        if (musicianKey == plusButtonID)
        {
            GetComponent<Animator>().SetBool("canUpgrade", false);
        }
    }

    private void Start()
    {
        bool isTooEarlyToJump = SavedGameProgress.instance.maxUnlockedLevel < 6;

        if (canJump && !isTooEarlyToJump)
        {
            GetComponent<Animator>().SetBool("canJump", true);
        }
    }
}
