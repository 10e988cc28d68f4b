/*
 * Shows a level button's star badge from saved progress. With at least one star, it activates the
 * badge, loads the sprite, animator and layout for that star count, and plays the star animation
 * only on the newest unlocked level.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarLevel : MonoBehaviour
{
    [SerializeField] private RectTransform starChild;
    private int starCount;
    private int levelNumber;

    private const string ANIM_STARS = "Star";

    private void Start()
    {
        levelNumber = GetComponent<Unlock>().LevelNumber;
        starCount = SavedGameProgress.instance.starsUnlockedOnLevels[levelNumber];

        if (starCount > 0)
        {
            starChild.gameObject.SetActive(true);

            SetupStarChild(starChild);

            if (ShouldActivateAnimation())
            {
                starChild.GetComponent<Animator>().SetTrigger(ANIM_STARS);
            }
            else
            {
                starChild.GetComponent<Animator>().enabled = false;
            }

        }
    }

    private void SetupStarChild(RectTransform starChild)
    {
        var provider = LevelImageAnimatorProvider.instance;
        // One star maps to entry 0, and three stars to entry 2.
        var animationPair = provider.StarPairs[starCount - 1];
        
        starChild.GetComponent<Image>().sprite = animationPair.sprite;
        starChild.GetComponent<Animator>().runtimeAnimatorController = animationPair.animator;
        starChild.sizeDelta = new Vector2(animationPair.xSizeDelta, starChild.sizeDelta.y);
        starChild.localPosition = animationPair.position;
    }

    private bool ShouldActivateAnimation()
    {
        // With maxUnlockedLevel 5, only level 4 animates; the other levels get their animator
        // disabled and keep the static sprite.
        return SavedGameProgress.instance.maxUnlockedLevel - 1 == levelNumber;
    }

}
