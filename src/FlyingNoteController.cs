/*
 * Moves one pooled note image across the canvas. On enable it picks a random path milestone from
 * the spawner and randomizes its spin, sway and speed, scaled by screen width. Each frame it then
 * moves toward that milestone with a sideways sine drift, and spins if it sits in a bubble.
 * PopBubble waits a short delay and then switches the note to flying at 4.5 times its speed toward
 * the spawner's popped-note destination. There the shared popped-bubble total is raised, written
 * to PlayerPrefs and shown on the counter. Reaching either destination deactivates the note so the
 * pool can hand it out again.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FlyingNoteController : MonoBehaviour
{
    #region Constants 

    /// <summary>
    /// Exclusive upper bound of the random milestone index in OnEnable, so FlyingPathMilestones
    /// needs at least ten entries or the lookup goes out of range.
    /// </summary>
    private const int differentPathsQuantity = 10;
    private const float shortNoteDelay = 0.21f;

    #endregion

    #region Fields 

    public bool isInBubble;

    /// <summary>
    /// Static, so one total is shared by every note; UpdateUI reloads it from PlayerPrefs, which
    /// makes the stored value the one that counts.
    /// </summary>
    private static int bubblesPopped = 0;
    private float forwardMovementSpeed = 90;
    /// <summary>
    /// Advanced and wrapped to 0 by DeactivateNote; it only gates movement in Update and does not
    /// choose the path, which OnEnable picks at random.
    /// </summary>
    private int currentDirectionIndex;
    private bool isPopped;
    private float randomRotationInBubble;
    private float sinMagnitude;
    private float sinFrequency;
    private Transform directionToFollow;
    private FlyingNotesSpawner noteSpawner;

    #endregion

    #region Unity callbacks

    private void Awake()
    {
        // OnEnable reads noteSpawner, which works because Unity runs Awake before OnEnable on the
        // same object.
        noteSpawner = FindObjectOfType<FlyingNotesSpawner>();
    }

    private void OnEnable()
    {
        int randomIndex = UnityEngine.Random.Range(0, differentPathsQuantity);
        directionToFollow = noteSpawner.FlyingPathMilestones[randomIndex];

        // Int overload, so a whole number of degrees per second from -40 to 39, whose sign sets
        // the spin direction.
        randomRotationInBubble = UnityEngine.Random.Range(-40, 40);

        // Scales motion to screen width: at 1920 pixels the factor is 1.92, so the int range 150
        // to 219 gives a speed of about 288 to 420 units per second.
        float factorByResolution = Screen.width * 0.001f;
        sinFrequency = UnityEngine.Random.Range(0.5f, 2.0f) * factorByResolution;
        sinMagnitude = UnityEngine.Random.Range(1.9f, 2.7f) * factorByResolution;
        forwardMovementSpeed = UnityEngine.Random.Range(150, 220) * factorByResolution;

        UpdateUI();
    }

    private void Update()
    {
        if (currentDirectionIndex < noteSpawner.FlyingPathMilestones.Length)
        {
            // Unity's vector inequality is approximate; the isPopped check hands movement over to
            // the popped branch below.
            if (gameObject.transform.position != directionToFollow.position && !isPopped)
            {
                MoveNoteTowardDestination();
            }

            // Spin keeps going after the milestone is reached, until DelayPoppedNoteMovement
            // clears isInBubble.
            if (isInBubble)
            {
                transform.Rotate(Vector3.forward * Time.deltaTime * randomRotationInBubble);
            }
        }

        if (isPopped)
        {
            if (gameObject.transform.position != noteSpawner.PoppedNoteDestination.transform.position)
            {
                MovePoppedNoteTowardDestination();
            }
            else if (Math.Abs(gameObject.transform.position.y - noteSpawner.PoppedNoteDestination.transform.position.y) < 0.1f)
            {
                // Reached once MoveTowards has landed on the destination; the y check allows 0.1
                // units of slack.
                DeactivePoppedNoteOnDestination();
            }
        }
    }

    #endregion

    #region Methods

    private void MoveNoteTowardDestination()
    {
        float step = forwardMovementSpeed * Time.deltaTime;

        // Uses global time, so notes with equal frequency sway in phase. The offset is added to
        // the position every frame, so it builds into a sideways drift that reverses as the sine
        // changes sign. Its direction follows transform.right, which turns while a bubble spins.
        float sin = Mathf.Sin(Time.time * sinFrequency) * sinMagnitude;
        Vector3 perpendicularVector = transform.right * sin;

        Vector3 destination = Vector3.MoveTowards(transform.position, directionToFollow.position, step);
        transform.position = destination + perpendicularVector;
    }

    private void DeactivateNote()
    {
        // Returns the note to the pool first; the index then advances and wraps, e.g. with 10
        // milestones, 9 becomes 0.
        gameObject.SetActive(false);

        currentDirectionIndex++;

        if (currentDirectionIndex >= noteSpawner.FlyingPathMilestones.Length)
        {
            currentDirectionIndex = 0;
        }
    }

    private void MovePoppedNoteTowardDestination()
    {
        // Straight line with no sine drift, at 4.5 times the path speed.
        float step = forwardMovementSpeed * 4.5f * Time.deltaTime;
        Vector3 destination = Vector3.MoveTowards(transform.position, noteSpawner.PoppedNoteDestination.transform.position, step);
        transform.position = destination;
    }

    private void DeactivePoppedNoteOnDestination()
    {
        // The static is incremented, then persisted right away, so the UpdateUI call below reads
        // back the new value.
        bubblesPopped++;
        PlayerPrefs.SetInt("PoppedBubbles", bubblesPopped);
        AchievementsManager.CheckPoppedBubblesAchievement();

        UpdateUI();

        // Only bubble notes have this component on a parent; a plain note gets null and skips the
        // reset.
        BubblePopMinigame bubblePopMinigame = GetComponentInParent<BubblePopMinigame>();
        if (bubblePopMinigame != null)
        {
            bubblePopMinigame.ResetAnimation();
        }

        gameObject.SetActive(false);
        // Cleared after deactivation so a note drawn again from the pool starts on its path
        // instead of flying to the counter.
        isPopped = false;
    }

    private void UpdateUI()
    {
        // Returns 0 when the key is missing, which leaves the counter untouched.
        bubblesPopped = PlayerPrefs.GetInt("PoppedBubbles");

        if (bubblesPopped > 0)
        {
            // The counter image is only ever enabled here, never disabled.
            noteSpawner.PoppedNoteDestination.GetComponent<Image>().enabled = true;
            noteSpawner.SetBubblesPoppedText(bubblesPopped);
        }
    }

    public void PopBubble()
    {
        // The sound plays at once, while the switch to popped movement waits shortNoteDelay.
        SoundManager.instance.PlayPopBubbleSound();
        StartCoroutine(DelayPoppedNoteMovement());
    }

    private IEnumerator DelayPoppedNoteMovement()
    {
        yield return new WaitForSeconds(shortNoteDelay);

        // isPopped stops path movement in Update and starts the flight to the counter; clearing
        // isInBubble stops the spin.
        isPopped = true;
        isInBubble = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("FlyingNoteDestination"))
        {
            DeactivateNote();
        }
        else if (other.CompareTag("PoppedNoteDestination"))
        {
            // Only popped notes are counted here; a plain note crossing this trigger is ignored.
            if (isPopped)
            {
                DeactivePoppedNoteOnDestination();
            }
        }
    }
 
    #endregion
}
