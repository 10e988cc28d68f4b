/*
 * Shows one message at a time in a speech cloud beside an animated manager figure, and can fade a
 * contracts pop-up in and out. Each public message method starts ShowMessage, which enables the
 * manager and raises an animator bool. It then polls until CloudArrived is set from outside, and
 * types the text one letter at a time. FinishAnimations must then be called to clear the animator
 * bools, the text and the busy flag, invoke OnNotificationFinished and replay the single queued
 * message. A message that arrives while busy goes into that one slot, and a later one overwrites
 * it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NotificationSystem : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awoken instance is the one reachable here.
    /// </summary>
    public static NotificationSystem instance = null;
    public Action OnNotificationFinished;
    [SerializeField] GameObject managerObject;
    [SerializeField] GameObject cloudObject;
    [SerializeField] Image contractsPopUpPanel;

    Text textComponent;
    CanvasGroup managerCanvasGroup;
    CanvasGroup cloudCanvasGroup;

    ManagerCloudSMB cloudStateMachine;
    ManagerCloudSMB hideCloudSMB;
    Animator managerAnimator;
    Animator cloudAnimator;

    /// <summary>
    /// Polled each frame by ShowMessage and cleared in FinishAnimations; it only becomes true when
    /// something writes CloudArrived.
    /// </summary>
    bool cloudArrived = false;
    bool isBusy = false;
    /// <summary>
    /// One-slot queue: only the latest message received while busy is kept in waitingMessage.
    /// </summary>
    bool isWaitForNotification = false;
    float baseLetterDelay = 0.05f;
    float fastForwardMultiplier = 2f;
    /// <summary>
    /// Halved by HideManager on each call while busy, and reset to baseLetterDelay when a new
    /// message starts.
    /// </summary>
    float currentLetterDelay;
    string waitingMessage;
    string currentMessage;
    /// <summary>
    /// Static, so a request from ScheduleLastLevelWonEvent remains pending until some instance runs
    /// CheckGameFinished.
    /// </summary>
    static bool showLastLevelNotification = false;

    const string NO_MONEY_MESSAGE               = "We don't have enough money.";
    const string NO_RECORDS_MESSAGE             = "We don't have enough golden records.";
    const string SKILL_BUY_TIP                  = "We can spent our golden records on skills";
    const string UPGRADES_NO_MUSICIAN           = "You must hire this musician first.";
    const string UPGRADES_IS_FULLY_UPGRADED     = "This instrument is fully upgraded.";
    const string CONTRACTS_GOAL_ACQUIRED        = "Contract fulfilled! Go see your reward.";
    const string GAME_FINISHED                  = "You beaten the game! Share your glory on the Facebook!";
    const string FINISH_TOUR                    = "Congratulations, you have finished the tour.";
    const string COOLDOWN_PURCHASE_MESSAGE      = "You have to wait till cooldown ends.";
    const string EQUIP_SKILL_REMINDER           = "Remember to equip skill before play.";
    const string NO_NETWORK_CONNECTION          = "Check network connection to watch ad.";
    const string NO_BAND_EXPIRIENCE_LEVEL       = "Too low band experience level.";

    const string ANIMATION_NEW_NOTIFICATION = "NewNotification";
    const string ANIMATION_TEXT_APPEAR      = "TextAppear";
    const string ANIMATION_CLOUD_GONE       = "CloudGone";
    const string ANIMATION_CLOUD_APPEAR     = "CloudAppear";
    const string ANIMATION_MANAGER_ARRIVED  = "ManagerArrived";
    const string ANIMATION_TEXT_READED      = "TextReaded";

    public bool CloudArrived { set { cloudArrived = value; } }
    public GameObject ManagerObject { get { return managerObject; } }
    public GameObject CloudObject { get { return cloudObject; } }

    private void Awake()
    {
        instance = this;
        currentLetterDelay = baseLetterDelay;
        FindComponents();
        SetCanvasGroups( false );
        SetStateMachines();
        // The manager starts hidden; PrepareCloudAnimation activates it again when the first
        // message arrives.
        managerObject.SetActive( false );
    }

    private void FindComponents()
    {
        textComponent = cloudObject.GetComponentInChildren<Text>();
        managerCanvasGroup = managerObject.GetComponent<CanvasGroup>();
        cloudCanvasGroup = CloudObject.GetComponent<CanvasGroup>();
    }

    private void SetStateMachines()
    {
        GetStateMachineBehaviours();
        SetStateMachineNotifications();
    }

    private void GetStateMachineBehaviours()
    {
        managerAnimator = managerObject.GetComponent<Animator>();
        cloudAnimator = cloudObject.GetComponent<Animator>();

        // The cloud animator must carry at least two ManagerCloudSMB behaviours; the order
        // GetBehaviours returns them in decides which is which.
        cloudStateMachine = cloudAnimator.GetBehaviours<ManagerCloudSMB>()[0];
        hideCloudSMB = cloudAnimator.GetBehaviours<ManagerCloudSMB>()[1];
    }

    private void SetStateMachineNotifications()
    {
        cloudStateMachine.Notification = this;
        hideCloudSMB.Notification = this;
    }

    /// <summary>
    /// The caller must run this with StartCoroutine. The 3-second wait uses real time, so the
    /// pop-up still closes while timeScale is zero.
    /// </summary>
    public IEnumerator ShowContractsNotification()
    {
        contractsPopUpPanel.GetComponent<CanvasFader>().SetFadingIn(0.12f);
        yield return new WaitForSecondsRealtime( 3f );
        contractsPopUpPanel.GetComponent<CanvasFader>().SetFadingOut(0.12f);
    }
    public void NoMoneyMessage()
    {
        StartCoroutine( ShowMessage( NO_MONEY_MESSAGE ) );
    }

    public void NoGoldenRecordsMessage()
    {
        StartCoroutine( ShowMessage( NO_RECORDS_MESSAGE ) );
    }

    public void TipBuySkill()
    {
        StartCoroutine( ShowMessage( SKILL_BUY_TIP ) );
    }

    public void UpgradesNoMusician()
    {
        StartCoroutine( ShowMessage( UPGRADES_NO_MUSICIAN ) );
    }

    public void UpgradesIsFullyUpgraded()
    {
        StartCoroutine( ShowMessage( UPGRADES_IS_FULLY_UPGRADED ) );
    }

    public void FinishTour()
    {
        StartCoroutine( ShowMessage( FINISH_TOUR ) );
    }

    public void CooldownMessage()
    {
        StartCoroutine( ShowMessage( COOLDOWN_PURCHASE_MESSAGE ) );
    }

    public void EquipSkillReminder()
    {
        StartCoroutine( ShowMessage( EQUIP_SKILL_REMINDER ) );
    }

    public void NoNetworkConnection()
    {
        StartCoroutine( ShowMessage( NO_NETWORK_CONNECTION ) );
    }

    public void TooLowBandExpirienceLevel()
    {
        StartCoroutine( ShowMessage( NO_BAND_EXPIRIENCE_LEVEL ) );
    }

    IEnumerator ShowMessage( string message )
    {
        // Only one notification is shown at a time; any other message is handed to
        // SetWaitingNotification.
        if ( false == isBusy )
        {
            currentMessage = message;
            PrepareCloudAnimation();

            // Waits one frame per loop until the cloud is reported as arrived, so typing never
            // begins before the cloud is up.
            while ( false == cloudArrived )
                yield return new WaitForEndOfFrame();

            StartCoroutine(WriteTextOnCloud( message ));
        }
        else
            SetWaitingNotification( message );
    }
    
    void SetWaitingNotification( string message )
    {
        // A repeat of the message already on screen is ignored rather than queued.
        if ( currentMessage != message )
        {
            isWaitForNotification = true;
            waitingMessage = message;
        }
    }

    void PrepareCloudAnimation()
    {
        managerAnimator.gameObject.SetActive( true );
        // Turns on ignoreParentGroups so a parent CanvasGroup's alpha or interactivity no longer
        // hides or blocks the notification.
        SetCanvasGroups( true );
        currentLetterDelay = baseLetterDelay;
        SetAnimatorSpeeds( 1f );

        isBusy = true;
        managerAnimator.SetBool( ANIMATION_NEW_NOTIFICATION, true );
    }

    IEnumerator WriteTextOnCloud( string message )
    {
        for ( int i = 0; i < message.Length; ++i )
        {
            // The text field is cleared only in FinishAnimations, so every message is appended to
            // empty text.
            textComponent.text += message[ i ];
            // Uses the delay as it stands now, so a HideManager call speeds up the letters that
            // are still left. For example, 0.05 s becomes 0.025 s.
            yield return new WaitForSecondsRealtime( currentLetterDelay );
        }

        managerAnimator.SetBool( ANIMATION_TEXT_APPEAR, true );
    }

    public void FinishAnimations()
    {
        ResetAnimationBools();

        isBusy = false;
        cloudArrived = false;
        textComponent.text = string.Empty;
        FadeCloudText();

        SetCanvasGroups( false );
        currentMessage = string.Empty;

        if ( null != OnNotificationFinished )
            OnNotificationFinished();

        // ShowMessage runs synchronously up to its first yield, so the queued message has already
        // set isBusy before the flag is cleared here.
        if ( true == isWaitForNotification )
        {
            StartCoroutine( ShowMessage( waitingMessage ) );
            isWaitForNotification = false;
        }
    }

    void ResetAnimationBools()
    {
        managerAnimator.SetBool( ANIMATION_TEXT_APPEAR, false );
        managerAnimator.SetBool( ANIMATION_CLOUD_GONE, false );
        managerAnimator.SetBool( ANIMATION_CLOUD_APPEAR, false );
        managerAnimator.SetBool( ANIMATION_NEW_NOTIFICATION, false );

        cloudAnimator.SetBool( ANIMATION_MANAGER_ARRIVED, false );
        cloudAnimator.SetBool( ANIMATION_TEXT_READED, false );
    }

    void FadeCloudText()
    {
        GameObject textObject = cloudObject.transform.GetChild( 0 ).gameObject;
        textObject.GetComponent<CanvasFader>().SetFadingIn(0.12f);
    }

    public void HideManager()
    {
        // Each call while busy halves the letter delay again: 0.05, then 0.025, then 0.0125. The
        // animator speed is simply set to 2 and does not compound.
        if ( true == isBusy )
        {
            currentLetterDelay /= fastForwardMultiplier;
            SetAnimatorSpeeds( fastForwardMultiplier );
        }
    }

    void SetAnimatorSpeeds( float targetSpeed )
    {
        managerAnimator.speed = targetSpeed;
        cloudAnimator.speed = targetSpeed;
    }

    void SetCanvasGroups( bool areEnabled )
    {
        managerCanvasGroup.ignoreParentGroups = areEnabled;
        cloudCanvasGroup.ignoreParentGroups = areEnabled;
    }

    public static void ScheduleLastLevelWonEvent()
    {
        // Skipped if the saved progress already records the last-level notification as shown.
        if ( false == SavedGameProgress.instance.lastLevelNotificationShown )
            showLastLevelNotification = true;
    }

    public void CheckGameFinished()
    {
        if ( true == showLastLevelNotification )
        {
            // Registers the rate-game panel to open once this message's FinishAnimations runs.
            OnNotificationFinished += FindObjectOfType<MapUIController>().ShowRateGamePanelAfterNotification;
            StartCoroutine( ShowMessage( GAME_FINISHED ) );
            showLastLevelNotification = false;
        }
    }
}
