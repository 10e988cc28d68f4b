using UnityEngine;

/// <summary>
/// Counts the notes the player fires and the hits they make in the level being played.
/// (Singleton, like Pool: made on first use and gone with the scene, so each level starts at 0.)
/// </summary>
public class AccuracyManager : MonoBehaviour
{
    static AccuracyManager internalInstance;

    public int NotesFired { get; set; }
    public int NotesHit { get; set; }

    /// <summary>Hits per fired note, 0 to 1 (0 when nothing was fired).</summary>
    public float AccuracyRatio
    {
        get
        {
            if (NotesFired == 0)
            {
                return 0f;
            }

            return Mathf.Clamp((float)NotesHit / NotesFired, 0f, 1f);
        }
    }

    /// <summary>Singleton pattern!</summary>
    public static AccuracyManager instance
    {
        get
        {
            if (internalInstance == null)
            {
                internalInstance = new GameObject("Accuracy Manager").AddComponent<AccuracyManager>();
            }

            return internalInstance;
        }
    }

    public void Clear()
    {
        NotesFired = 0;
        NotesHit = 0;
    }
}
