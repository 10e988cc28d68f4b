/*
 * Adds keyboard and mouse shortcuts that change the running game. Update polls each handler once
 * per frame. The band and drummer keys toggle private attackSpeed fields through reflection, and
 * two flags remember whether each boost is on. Other keys clear skill and shop cooldowns and start
 * or finish the tramp event. The scroll wheel scales game time. DisableCountDown and
 * RemoveCooldown are public and can also be called directly.
 */
using UnityEngine;
using System.Reflection;

public class Cheats : MonoBehaviour
{
    public GameObject countDownPanel;
    public KeyCode key_boost_band = KeyCode.B;
    public KeyCode key_boost_drummer = KeyCode.D;
    public KeyCode key_remove_cooldown = KeyCode.C;
    public KeyCode key_invoke_tramp = KeyCode.T;

    /// <summary>
    /// These flags outlive frames, so the next press of the same key restores the normal speed: 2.0
    /// for the band and 0.3 for the drummer.
    /// </summary>
    private bool key_boost_band_was_set = false;
    private bool key_boost_drummer_was_set = false;

    public void DisableCountDown()
    {
        var uiController = FindObjectOfType<GameUIController>();

        // After the countdown coroutine is stopped, the panel is hidden and time is forced back to
        // normal speed.
        StopCoroutine(uiController.LastRoutineCountToStart);
        countDownPanel.SetActive(false);
        Time.timeScale = 1.0f;
    }

    void Update()
    {
        HandleDrummerBoost();
        HandlePlayersBoost();
        HandleRemoveCooldown();
        HandleTrampEvents();
        HandleTimeScaling();
    }

    private void HandlePlayersBoost()
    {
        if (Input.GetKeyDown(key_boost_band))
        {
            PlayerController[] controllers = FindObjectsOfType<PlayerController>();
            if (controllers != null)
            {
                Debug.Log("Cheats: BOOST BAND " + !key_boost_band_was_set);

                // The flag flips once per key press, not once per controller, so every player in
                // the scene gets the same speed.
                key_boost_band_was_set = !key_boost_band_was_set;
                foreach (PlayerController controller in controllers)
                {
                    var type = controller.GetType();
                    // GetType gives the runtime type, and NonPublic | Instance lets reflection
                    // reach the private instance field declared on that type.
                    FieldInfo info = type.GetField("attackSpeed", BindingFlags.NonPublic | BindingFlags.Instance);
                    info.SetValue(controller, key_boost_band_was_set ? 5.0f : 2.0f);
                }
            }
        }
    }

    private void HandleDrummerBoost()
    {
        if (Input.GetKeyDown(key_boost_drummer))
        {
            DrummerController controller = FindObjectOfType<DrummerController>();
            if(controller != null)
            {
                Debug.Log("Cheats: BOOST DRUMMER " + !key_boost_drummer_was_set);

                var type = controller.GetType();
                FieldInfo info = type.GetField("attackSpeed", BindingFlags.NonPublic | BindingFlags.Instance);

                key_boost_drummer_was_set = !key_boost_drummer_was_set;
                // The drummer's normal speed is 0.3, unlike the players' 2.0.
                info.SetValue(controller, (key_boost_drummer_was_set ? 5.0f : 0.3f));
            }
        }
    }

    private void HandleRemoveCooldown()
    {
        if (Input.GetKeyDown(key_remove_cooldown))
        {
            // The key handler and outside callers share this one method.
            RemoveCooldown();
        }
    }

    public void RemoveCooldown()
    {
        SkillCooldownAnimation[] cooldownAnimations = FindObjectsOfType<SkillCooldownAnimation>();
        if (cooldownAnimations != null)
        {
            Debug.Log("Cheats: REMOVE SKILL COOLDOWN");

            foreach (SkillCooldownAnimation cooldowAnimation in cooldownAnimations)
            {
                var type = cooldowAnimation.GetType();
                FieldInfo info = type.GetField("currentTimeOfCooldown", BindingFlags.NonPublic | BindingFlags.Instance);
                info.SetValue(cooldowAnimation, -1);
            }
        }

        UpgradeCooldown upgradeCooldown = FindObjectOfType<UpgradeCooldown>();
        if (upgradeCooldown != null)
        {
            Debug.Log("Cheats: REMOVE SHOP COOLDOWN");
            upgradeCooldown.ResetCoolDown(false);
        }
    }

    private void HandleTrampEvents()
    {
        if (Input.GetKeyDown(key_invoke_tramp))
        {
            GameEventTrampController gameEventTramp = FindObjectOfType<GameEventTrampController>();
            EnemyTrampAI enemyTrampAI = FindObjectOfType<EnemyTrampAI>();

            if (gameEventTramp != null)
            {
                // One key both starts and ends the event. If the event is not running, StartEvent
                // is invoked by name through SendMessage. If it is running, the tramp AI is told
                // to return to its end point.
                if (!gameEventTramp.IsGoingOn)
                {
                    Debug.Log("Cheats: INVOKE TRAMP EVENT");
                    gameEventTramp.SendMessage("StartEvent");
                }
                else if (enemyTrampAI != null)
                {
                    Debug.Log("Cheats: FINISH TRAMP EVENT");
                    enemyTrampAI.SetReturningToEndPoint();
                }
            }
        }
    }

    private void HandleTimeScaling()
    {
        // One scroll notch gives a delta of 0.1. Lowering only happens while the scale is above
        // 0.2: from 0.25, one notch down reaches 0.15, and further notches down do nothing.
        // Raising has no limit.
        float delta = Input.mouseScrollDelta.y * 0.1f;
        if (delta > 0.0f || (delta < 0.0f && Time.timeScale > 0.2))
        {
            Time.timeScale += delta;
            Debug.Log("Cheats: SET TIME SCALE: " + Time.timeScale);
        }

        // This check runs after the scroll step, so holding the middle button overrides any scroll
        // change and pins the scale at 1 every frame.
        if (Input.GetMouseButton(2))
        {
            Time.timeScale = 1.0F;
        }
    }
}
