using UnityEngine;

/// <summary>
/// Holds the map's level buttons in level order (index = level number).
/// </summary>
public class UnlocksList : MonoBehaviour
{
    [SerializeField]
    private Unlock[] unlocks;

    public Unlock[] Unlocks
    {
        get { return unlocks; }
    }
}
