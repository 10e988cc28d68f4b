/*
 * Turns a single-finger swipe into a page change on the level scroll view by comparing where the
 * first touch began and ended. SwipeEnabled is static, so every instance shares it and other code
 * can pause swiping; Start turns it back on.
 */
using UnityEngine;

public class SwipeManager : MonoBehaviour {
    [SerializeField]
    private LevelScrollViewManager levelScrollViewManager;

    public static bool SwipeEnabled = true;

    private Vector2 firstPressPosition;
    private Vector2 secondPressPosition;
    private Vector2 swipingThresolds = new Vector2(0.5f, 0.7f);

    void Start()
    {
        SwipeEnabled = true;
    }

    void Update()
    {
        if (SwipeEnabled)
        {
            DetectSwipe();
        }
    }

    public void DetectSwipe()
    {
        if (Input.touches.Length > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                firstPressPosition = new Vector2(touch.position.x, touch.position.y);
            }

            if (touch.phase == TouchPhase.Ended)
            {
                secondPressPosition = new Vector2(touch.position.x, touch.position.y);
                Vector2 currentSwipe = new Vector2(secondPressPosition.x - firstPressPosition.x, secondPressPosition.y - firstPressPosition.y);
                // Normalizing makes the thresholds depend on direction only, not on swipe length.
                currentSwipe.Normalize();

                if (CanSwipeToNext(currentSwipe))
                {
                    levelScrollViewManager.ScrollToNext();
                }
                else if (CanSwipeToPrevious(currentSwipe))
                {
                    levelScrollViewManager.ScrollToPrevious();
                }
            }
        }
    }

    public void SetSwypeEnabled(bool enabled)
    {
        SwipeEnabled = enabled;
    }

    private bool CanSwipeToNext(Vector2 currentSwipe)
    {
        // A mostly leftward swipe goes to the next page; from (500,300) to (200,320) normalizes to
        // about (-1.0, 0.07), which passes both limits.
        return currentSwipe.x < -swipingThresolds.x && Mathf.Abs(currentSwipe.y) < swipingThresolds.y;
    }

    private bool CanSwipeToPrevious(Vector2 currentSwipe)
    {
        // Mirror of CanSwipeToNext for rightward swipes.
        return currentSwipe.x > swipingThresolds.x && Mathf.Abs(currentSwipe.y) < swipingThresolds.y;
    }
}
