/*
 * Holds an enemy's current states as one bit-flag set that other enemy scripts set, clear and
 * query. Movement, attack, health and effect scripts read it to decide whether the enemy may move,
 * throw, repel or be hit. Queries come as single-flag, any-of and all-of checks. The derived
 * checks group flags into special effects, fading or dying, and immobilized. Subclasses supply
 * CanMove and may allow repelling.
 */
using System;
using UnityEngine;

/// <summary>
/// Simplified version of the enemy's brain (Deepak Chopra -> mindreader).
/// Here we have public methods as modifiers so you can set/toggle them outside from another script.
/// </summary>
[DisallowMultipleComponent]
[RequireComponent(typeof(EnemyCore))]
public abstract class EnemyAIBase : MonoBehaviour
{
    /// <summary>
    /// Flags let several states hold at once; each member is its own bit, and None is zero.
    /// </summary>
    [Flags]
    public enum Modifiers
    {
        None = 0,
        StunnedByDrummer = 1 << 1,
        StunnedByHeart = 1 << 2,
        CaughtInBubble = 1 << 3,
        SeekingAutograph = 1 << 4,
        Fading = 1 << 5,
        Dying = 1 << 6,
        Throwing = 1 << 7,
        RedStunned = 1 << 8,
        MeleeAttacking = 1 << 9,
        PickedByAcrobat = 1 << 10
    }

    public bool canBeCaughtInBubble = false;

    private Modifiers modifiers = Modifiers.None;

    protected EnemyCore enemyCore;

    #region Methods
    protected virtual void Awake()
    {
        enemyCore = GetComponent<EnemyCore>();
    }

    public void SetDying()
    {
        // This replaces the whole set rather than adding a bit, so any stun, bubble or throw state
        // is dropped when dying starts.
        modifiers = Modifiers.Dying;
    }

    public bool GetAIFlag(Modifiers modifier)
    {
        return (modifiers & modifier) != Modifiers.None;
    }

    /// <summary>
    /// True if any listed flag is set; with no arguments the combined mask is None and the result
    /// is false.
    /// </summary>
    public bool GetAIFlagsOR(params Modifiers[] listOfModifiers)
    {
        Modifiers listOfModifiersCombined = Modifiers.None;
        
        for (int i = 0; i < listOfModifiers.Length; i++)
        {
            listOfModifiersCombined |= listOfModifiers[i];
        }

        return (modifiers & listOfModifiersCombined) != Modifiers.None;
    }

    /// <summary>
    /// True only if every listed flag is set; for example, asking for StunnedByDrummer and Throwing
    /// when only StunnedByDrummer is set gives false. With no arguments the mask is None and the
    /// result is true.
    /// </summary>
    public bool GetAIFlagsAND(params Modifiers[] listOfModifiers)
    {
        Modifiers listOfModifiersCombined = Modifiers.None;
        
        for (int i = 0; i < listOfModifiers.Length; i++)
        {
            listOfModifiersCombined |= listOfModifiers[i];
        }

        return (listOfModifiersCombined & modifiers) == listOfModifiersCombined;
    }

    public void SetAIFlag(Modifiers modifier, bool setEnabled)
    {
        if (setEnabled)
            modifiers |= modifier;
        else
            modifiers &= ~modifier;
    }

    public void ClearFlags()
    {
        modifiers = Modifiers.None;
    }

    /// <summary>
    /// True only when melee attacking is the sole state; any extra flag makes it false.
    /// </summary>
    protected bool IsOnlyAttacking()
    {
        return modifiers == Modifiers.MeleeAttacking;
    }

    public bool AreModifiersEmpty()
    {
        return modifiers == Modifiers.None;
    }

    /// <summary>
    /// These are the effects placed on the enemy by player actions; throwing, red stun and dying
    /// are not counted here.
    /// </summary>
    public bool HasAnySpecialEffects()
    {
        return GetAIFlagsOR(
        Modifiers.CaughtInBubble,
            Modifiers.StunnedByDrummer,
            Modifiers.StunnedByHeart,
            Modifiers.PickedByAcrobat
        );
    }

    public bool IsFadingOrDying()
    {
        return GetAIFlagsOR(
    Modifiers.Fading,
            Modifiers.Dying
        );
    }

    public bool IsImmobilized()
    {
        return (IsFadingOrDying() ||
            HasAnySpecialEffects() ||
            GetAIFlag(Modifiers.RedStunned) ||
            GetAIFlag(Modifiers.PickedByAcrobat));
    }

    public abstract bool CanMove();

    public virtual bool CanRepel()
    {
        return false;
    }
    #endregion
}
