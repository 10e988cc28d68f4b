using UnityEngine;

/// <summary>
/// Gives the level buttons of the map the star image and animation for 1, 2 or 3 stars
/// (StarPairs[stars - 1]).
/// </summary>
public class LevelImageAnimatorProvider : MonoBehaviour
{
    public static LevelImageAnimatorProvider instance;

    [SerializeField]
    private StarPair[] starPairs;

    public StarPair[] StarPairs
    {
        get { return starPairs; }
    }

    private void Awake()
    {
        instance = this;
    }
}
