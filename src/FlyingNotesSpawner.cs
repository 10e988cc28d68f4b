/*
 * Spawns notes from CanvasPool at a fixed interval. Start registers the plain and bubble prefabs
 * with the pool. Update counts down and draws a bubble note with a 40 percent chance, or a plain
 * note otherwise. SpawnNote then sets up and activates the note. FlyingNoteController reads this
 * object's milestones and popped-note destination and calls SetBubblesPoppedText to update the
 * counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyingNotesSpawner : MonoBehaviour
{
    #region Constants 

    /// <summary>
    /// Seconds between spawns.
    /// </summary>
    private const float noteSpawningInterval = 0.7f;
    private const int notesInPool = 10;
    private const int notesInBubbles = 6;
    /// <summary>
    /// Sibling index given to CanvasPool before any prefab is registered.
    /// </summary>
    private const int mainMenuCanvasSiblingIndex = 7;

    #endregion

    #region Fields

    [Header("Note prefabs")]
    [SerializeField]
    private GameObject note;
    [SerializeField]
    private GameObject noteInBubble;
    [SerializeField]
    private Sprite[] noteSprites;

    [Header("Objects on scene")]
    [SerializeField]
    private GameObject notesSpawnPoint;
    [SerializeField]
    private Transform[] flyingPathMilestones;
    [SerializeField]
    private GameObject poppedNoteDestination;
    [SerializeField]
    private GameObject poppedBubblesCounter;

    /// <summary>
    /// Countdown to the next spawn; Start sets it to the full interval, so the first note appears
    /// after 0.7 seconds.
    /// </summary>
    private float currentSpawningTime;
    private Text poppedBubblesText;

    #endregion

    #region Properties 

    public Transform[] FlyingPathMilestones
    {
        get { return this.flyingPathMilestones; }
    }

    public GameObject PoppedNoteDestination
    {
        get { return this.poppedNoteDestination; }
    }

    #endregion

    #region Unity callbacks

    private void Start()
    {
        poppedBubblesText = poppedBubblesCounter.GetComponent<Text>();

        CanvasPool.instance.SiblingIndex = mainMenuCanvasSiblingIndex;
        CanvasPool.instance.RegisterObjectPrefab(note, notesInPool);
        CanvasPool.instance.RegisterObjectPrefab(noteInBubble, notesInBubbles);

        currentSpawningTime = noteSpawningInterval;
    }

    private void Update()
    {
        currentSpawningTime -= Time.deltaTime;
        // At most one note per frame; the timer is reset to the interval rather than topped up, so
        // any overshoot below zero is dropped.
        if (currentSpawningTime <= 0)
        {
            // The int range gives 0 to 99, and values 0 to 39 are 40 of 100 outcomes.
            if (Random.Range(0, 100) < 40)
            {
                SpawnNote(CanvasPool.instance.DrawObjectInstanceFromPool(noteInBubble), true);
            }
            else
            {
                SpawnNote(CanvasPool.instance.DrawObjectInstanceFromPool(note), false);
            }
            currentSpawningTime = noteSpawningInterval;
        }
    }

    #endregion

    #region Methods

    private void SpawnNote(GameObject note, bool inBubble)
    {
        if (inBubble)
        {
            // Restarts the bubble animation on a reused instance.
            note.GetComponentInChildren<BubblePopMinigame>().ResetAnimation();
        }
        // Set before SetActive so the note's first Update already knows whether to spin;
        // activation also runs its OnEnable, which picks a path.
        note.GetComponent<FlyingNoteController>().isInBubble = inBubble;
        // noteSprites must not be empty, or this index is out of range.
        note.GetComponent<Image>().sprite = noteSprites[Random.Range(0, noteSprites.Length)];
        note.transform.position = notesSpawnPoint.transform.position;
        note.SetActive(true);
    }

    public void SetBubblesPoppedText(int bubblesPopped)
    {
        // For example, 12 shows as "X12".
        poppedBubblesText.text = "X" + bubblesPopped;
    }
 
    #endregion
}
