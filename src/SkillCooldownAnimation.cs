/*
 * Cooldown overlay. Enabling the object restarts the countdown from fullTimeOfCooldown, and Update
 * drains the image fill toward 0. Once time goes below zero, the object disables itself and
 * reports the cooldown finished. SetCooldownFinished sets the two animator bools to opposite
 * values.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillCooldownAnimation : MonoBehaviour
{
    [SerializeField]
    private float fullTimeOfCooldown;
    [SerializeField]
    private GameObject skillCircle;
    private Animator cooldownFlip;
    private Image cooldownImage;
    private float currentTimeOfCooldown;
    private bool cooldownFinished = false;

    void Awake()
    {
        cooldownFlip = skillCircle.GetComponent<Animator>();
        cooldownImage = GetComponent<Image>();
    }

    public float FullTimeOfCooldown
    {
        get { return fullTimeOfCooldown; }
        set { fullTimeOfCooldown = value; }
    }

    public bool CooldownFinished
    {
        get { return cooldownFinished; }
    }

    void OnEnable()
    {
        SetCooldownFinished(false);

        currentTimeOfCooldown = fullTimeOfCooldown;
    }

    void Update()
    {
        currentTimeOfCooldown -= Time.deltaTime;
        // E.g. a 10 s cooldown after 4 s shows fill 0.6.
        cooldownImage.fillAmount = currentTimeOfCooldown / fullTimeOfCooldown;

        if (currentTimeOfCooldown < 0)
        {
            // Disabling stops Update; enabling it again runs OnEnable and starts a new countdown.
            gameObject.SetActive(false);

            SetCooldownFinished(true);
        }
    }

    private void SetCooldownFinished(bool isFinished)
    {
        cooldownFinished = isFinished;
        cooldownFlip.SetBool("isCooldown", isFinished);
        cooldownFlip.SetBool("cooldownEnd", !isFinished);
    }
}
