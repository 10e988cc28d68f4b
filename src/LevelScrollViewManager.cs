/*
 * Scrolls the level map between four area views. Start picks the view that holds the highest
 * unlocked level, and the next and previous buttons step the index. Each step sets a target x,
 * updates the buttons through LevelScrollButtonManager, hands that area's theme to SoundManager
 * for the next GamePlay scene and starts a MapAnimations falling effect. Update then eases the
 * panel to the target and, once it has settled, asks the ShimmerCuller to run its check once.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelScrollViewManager : MonoBehaviour
{
    [SerializeField]
    [Range(0f, 1f)]
    private float speed = 0.03f;

    [SerializeField]
    private float scrollingThreshold = 2.0f;

    [SerializeField]
    private int currentViewIndex; 

    [SerializeField]
    private RectTransform[] views;

    [SerializeField]
    private RectTransform panel;          

    public bool canScroll;
    bool isAligning;

    ScrollRect scrollRect;

    LevelScrollButtonManager levelScrollButtonManager;
    float targetPositionX;

    MapAnimations mapAnimations;

    /// <summary>
    /// One clip per view index, 0 to 3.
    /// </summary>
    AudioClip[] themes = new AudioClip[4];


    private void Awake()
    {
        themes[0] = Resources.Load("Sound/MyVandalism_INSTR") as AudioClip;
        themes[1] = Resources.Load("Sound/WorldOfSeconds_INSTR") as AudioClip;
        themes[2] = Resources.Load("Sound/SpookyTown_INSTR") as AudioClip;
        themes[3] = Resources.Load("Sound/SpookyTown_INSTR") as AudioClip;

        mapAnimations = FindObjectOfType<MapAnimations>();
    }

    private void Update()
    {
        if (isAligning)
        {        
            // Moves speed of the remaining distance each frame; with 0.03 and 600 units to go, the
            // first frame moves 18. It stops once within scrollingThreshold units, since the
            // easing alone never reaches the target.
            float difference = targetPositionX - panel.anchoredPosition.x;

            if (Mathf.Abs(difference) > scrollingThreshold)
            {            
                panel.anchoredPosition += new Vector2(difference * speed, 0);
            }
            else
            {
                FindObjectOfType<ShimmerCuller>().RunCheckOnce();
                isAligning = false;
            }
        }
    }

    void Start()
    {
        canScroll = true; 
        scrollRect = GetComponentInChildren<ScrollRect>();
        levelScrollButtonManager = GetComponent<LevelScrollButtonManager>(); 

        int lastLevel = GetLastLevelNo();

        if(lastLevel < 60)
        {
            // Fifteen levels per area: level 37 gives 37 / 15 = 2, the third view, while 60 and
            // above stay at 3, the last index.
            currentViewIndex = GetLastLevelNo() / 15;
        }
        else
        {
            currentViewIndex = 3;
        }

        // Needs scrollRect and levelScrollButtonManager fetched above, and SoundManager.instance
        // must already exist.
        levelScrollButtonManager.UpdateButtons(currentViewIndex);
        SetScrolling();
        SoundManager.instance.SetMusicTheme(themes[currentViewIndex]);
    }

    public void ScrollToNext()
    {
        if(canScroll)
        {
            // At the last view the index stays the same, but the target is recomputed and that
            // view's theme and animation are applied again.
            if (currentViewIndex < views.Length - 1) currentViewIndex++;
            SetScrolling();
            levelScrollButtonManager.UpdateButtons(currentViewIndex);
            SoundManager.instance.SetMusicTheme(themes[currentViewIndex]);
        
            // There is no case 0, since stepping forward never lands on the first view.
            switch(currentViewIndex)
            {
                case 1:
                    {
                        mapAnimations.StartFallingCircus();
                        break;
                    }
                case 2:
                    {
                        mapAnimations.StartFallingCity();
                        break;
                    }
                case 3:
                    {
                        mapAnimations.StartFallingCemetery();
                        break;
                    }
            }
        }
    }

    public void ScrollToPrevious()
    {
        // At the first view the index stays at 0, and the hometown animation plays again.
        if (currentViewIndex > 0) currentViewIndex--;
        SetScrolling();
        levelScrollButtonManager.UpdateButtons(currentViewIndex);
        SoundManager.instance.SetMusicTheme(themes[currentViewIndex]);

        // There is no case 3, since stepping back never lands on the last view.
        switch(currentViewIndex)
        {
            case 0:
                {
                    mapAnimations.StartFallingHometown();
                    break;
                }
            case 1:
                {
                    mapAnimations.StartFallingCircus();
                    break;
                }
            case 2:
                {
                    mapAnimations.StartFallingCity();
                    break;
                }
        }
    }

    void SetScrolling()
    {
        isAligning = true;
        // The target x is the panel's x minus the chosen view's x, both taken in the ScrollRect's
        // local space from their current positions; it is the anchoredPosition.x that Update eases
        // toward.
        targetPositionX = scrollRect.transform.InverseTransformPoint(panel.position).x - scrollRect.transform.InverseTransformPoint(views[currentViewIndex].position).x;
    }

    public int GetLastLevelNo()
    {
        int maxUnlockedLevel = SavedGameProgress.instance.maxUnlockedLevel;

        // A negative saved value is clamped to 0, so the view index computed in Start is never
        // negative.
        if (maxUnlockedLevel < 0) maxUnlockedLevel = 0;

        return maxUnlockedLevel;
    }
}
