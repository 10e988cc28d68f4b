/*
 * The padlock over a map world that is not open yet. Once the first level of its world is unlocked
 * the padlock plays its unlock animation one time (SMBMapPadlock hides it at the end), which is
 * remembered in SavedGameProgress.padlockAnimationPlayerArray; later it is hidden at once.
 */
using UnityEngine;

public class WorldPadlock : MonoBehaviour
{
    private const string ANIM_PADLOCK_UNLOCK = "PadlockUnlock";
    private const int LEVELS_IN_WORLD = 15;

    /// <summary>
    /// 1 for the second world (circus), 2 for the city, 3 for the cemetery.
    /// </summary>
    [SerializeField]
    private int worldIndex = 1;

    private void Start()
    {
        if (SavedGameProgress.instance.maxUnlockedLevel < worldIndex * LEVELS_IN_WORLD)
        {
            return;
        }

        int bitIndex = worldIndex - 1;
        if (!SavedGameProgress.instance.padlockAnimationPlayerArray.Get(bitIndex))
        {
            GetComponentInChildren<Animator>().SetTrigger(ANIM_PADLOCK_UNLOCK);
            SavedGameProgress.instance.padlockAnimationPlayerArray.Set(bitIndex, true);
            PlayerProgress.SaveGameProgress();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
