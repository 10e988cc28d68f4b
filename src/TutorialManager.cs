using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    // UI Elements
    [SerializeField]
    private Text textField;
    [SerializeField]
    private SkillCooldownAnimation nachosCooldown;
    [SerializeField]
    private Skill nachosSkill;
    [SerializeField]
    private Button skillSlotToLock;
    // Miscellaneous
    private Animator animator;
    private CanvasFader textFader;  // Will deal with making text appear and stay longer
    private GameUIManager uiManager;    // Responsible for locking skills and enabling players to play the game  
    // Constants   
    private const float letterDelay = 0.03f; // Delay between adding a new character when writing the text
    private const float fadeTime = 0.15f;  // Time to wait for a canvas to fade 
    private const float fadeDuration = 0.12f;  // Duration of the canvas fade
    private const float timeToReadText = 2f;    // Time for text to be displayed
    private const float skillCooldown = 5f; // Skill cooldown used in tutorial
    // Messages
    private const string TRIGGER_READY = "isReady";
    private const string WELCOME_MESSAGE = "Welcome to Music Defender! Your goal is to protect our stage from crazy fans!";
    private const string SHOOTING_TIP = "To shoot, hold your finger on the screen.";
    private const string TUTORIAL_SHOOTING_KILL = "Defeat this crazy lady right now. Good luck!";
    private const string FINISH_SHOOTING_TUTORIAL = "Good job! Now let's take a closer look at skills.";
    private const string START_SKILLS = "This is your skill panel. Now I will show you how to use skills.";
    private const string SKILL_USE = "To use the skill, just click the icon on the skills panel.";
    private const string SKILL_COOLDOWN_TIP = "But remember every skill has it's cooldown! Let's wait for a few seconds.";
    private const string SKILL_READY = "Skill is ready to use now! Click on it to slow down enemies!";
    private const string SKILL_DRAGNDROP = "Great! Remember that some skills require drag and drop to use them.";
    private const string SKILL_FINISH = "You are ready to rock out now! Kill the rest of enemies to finish tutorial!";
    // Tutorial Skill name
    private const string NACHOS_NAME = "NACHOS";

    // If it is the first level, then setup all required components for tutorial
    void Start()
    {
        if (Data.instance.CurrentPlayedLevel == 0 && !Data.instance.SurvivalLevel)
        {
            StartTutorial();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    // Find game object components, prepare callbacks
    private void StartTutorial()
    {
        animator = GetComponent<Animator>();
        uiManager = FindObjectOfType<GameUIManager>();
        textFader = textField.GetComponent<CanvasFader>();
        skillSlotToLock.interactable = false;

        SetupEvents();
        uiManager.DeactivateSkills();

        Time.timeScale = 0f;
    }

    // Set events for usage of skills
    private void SetupEvents()
    {
        nachosSkill.EventSkillUsed -= NachosSkillUsed;
        nachosSkill.EventSkillUsed += NachosSkillUsed;
    }

    // Remove callback when skill event gets called
    private void NachosSkillUsed(Skill skill)
    {
        nachosSkill.EventSkillUsed -= NachosSkillUsed;
        animator.SetTrigger(TRIGGER_READY);
    }

    // Animation event, used at first screen of a tutorial
    public void ShowWelcomeMessage()
    {
        StartCoroutine(FadeIn(WELCOME_MESSAGE));
    }

    // Animation event, used when showing tip for shooting tutorial
    public void ShowAttackTip()
    {
        StartCoroutine(FadeIn(SHOOTING_TIP));
    }

    // Animation event, used when guitarist appears on screen and has to be shot
    public void ShootEnemyInformation()
    {
        StartCoroutine(FadeIn(TUTORIAL_SHOOTING_KILL));
    }

    // Animation event, used when pressed OK
    public void StartShootingAction()
    {
        Time.timeScale = 1f;
    }

    // Animation event, used when guitarist died and tutorial
    // should be stopped for a while and message to further 
    // button shoud be displayed
    public void StopShootingTutorial()
    {
        Time.timeScale = 0f;
        GetComponent<Animator>().SetTrigger(TRIGGER_READY);
    }


    // Animation event, used when player killed the guitarist
    public void FinishShootingTutorial()
    {
        StartCoroutine(FadeIn(FINISH_SHOOTING_TUTORIAL));
        FindObjectOfType<EnemiesManager>().StopSpawningWaves();
    }

    // Animation event, used when skills information are going to be shown
    public void StartSkillsTutorial()
    {
        StartCoroutine(FadeIn(START_SKILLS));
    }

    // Animation event, shows the tip about cooldown
    public void SkillsCooldownTip()
    {
        StartCoroutine(FadeIn(SKILL_COOLDOWN_TIP));
    }

    // Animation event, shows how to use skills
    public void HowToUseSkills()
    {
        StartCoroutine(FadeIn(SKILL_USE));
    }

    // Animation event, sets up cooldown and allows clickable
    // skill for a few seconds
    public void ShowCooldownedSkill()
    {
        nachosCooldown.FullTimeOfCooldown = skillCooldown;
        uiManager.SetupTutorialSkills(NACHOS_NAME);
        StartCoroutine(FadeIn(SKILL_COOLDOWN_TIP));
    }

    // Animation event, used in order to make cooldown
    // for a few seconds
    public void StartSkillsAction()
    {
        Time.timeScale = 1f;
        StartCoroutine(WaitForSkillCooldown());
    }

    // Waits for a few seconds till the skill becomes ready to use
    private IEnumerator WaitForSkillCooldown()
    {
        yield return new WaitForSeconds(skillCooldown);
        animator.SetTrigger(TRIGGER_READY);
    }

    // Animation event, used when skill became avaliable to use
    public void SkillReadyToUse()
    {
        StartCoroutine(FadeIn(SKILL_READY));
        FindObjectOfType<EnemiesManager>().RewindCurrentWave(1);
    }

    // Animation event, used when player used the skill
    public void SkillUsage()
    {
        Time.timeScale = 1f;
    }

    // Animation event, used after showing the information
    // of using the skill
    public void ShowGoodJobInformation()
    {
        Time.timeScale = 0f;
        StartCoroutine(FadeIn(SKILL_DRAGNDROP));
    }

    // Animation event, used after showing a good job information
    public void FinishWholeTutorial()
    {
        Time.timeScale = 1f;
        StartCoroutine(FadeIn(SKILL_FINISH));
    }

    // Animation event, used after saying final information, lets the player
    // to play the normal game
    public void StartNormalGame()
    {
        Time.timeScale = 1f;
    }

    private void OnDestroy()
    {
        if (nachosSkill)
            nachosSkill.EventSkillUsed -= NachosSkillUsed;
    }

    private IEnumerator FadeIn(string message)
    {
        textFader.SetFadingIn(fadeDuration);
        yield return new WaitForSecondsRealtime(fadeTime);
        StartCoroutine(WriteTextOnCloud(message));
    }

    // Writes text on the cloud letter by letter
    private IEnumerator WriteTextOnCloud(string message)
    {
        for (int i = 0; i < message.Length; ++i)
        {
            textField.text += message[i];
            yield return new WaitForSecondsRealtime(letterDelay);
        }

        yield return new WaitForSecondsRealtime(timeToReadText);
        StartCoroutine(FadeOut());
    }

    // After the text has been read, fade it out
    private IEnumerator FadeOut()
    {
        textFader.SetFadingOut(fadeDuration);
        yield return new WaitForSecondsRealtime(fadeTime);
        textField.text = string.Empty;
        animator.SetTrigger(TRIGGER_READY);
    }

    // Animation event.
    // Allow the player to click on a skill icon, but it takes specified
    // time to cooldown the skill
    public void UnlockSkillSlot()
    {
        skillSlotToLock.interactable = true;
    }
}
