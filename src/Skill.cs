/*
 * Base for skill buttons that raises EventSkillUsed and shows the cooldown object from
 * ActivateSkill.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public abstract class Skill : MonoBehaviour
{
    [SerializeField]
    protected string skillName;
    [SerializeField]
    protected GameObject cooldownObject;
    public event Action<Skill> EventSkillUsed;

    public Button skillButton;

    protected int skillLevel;

    public string SkillName
    {
        get { return skillName; }
    }

    public virtual void ActivateSkill()
    {
        // For NACHOS, YAMATO and SONIC_WAVE, the cooldown starts before handlers run and even with
        // none subscribed. Any other skill starts it only after handlers run, and not at all with
        // no subscriber.
        if (skillName == "NACHOS" ||
            skillName == "YAMATO"
            || skillName == "SONIC_WAVE")
        {
            cooldownObject.SetActive(true);

            if (EventSkillUsed != null)
            {
                EventSkillUsed(this);
            }
        }
        else
        {
            if (EventSkillUsed != null)
            {
                EventSkillUsed(this);
                cooldownObject.SetActive(true);
            }
        }
    }
}
