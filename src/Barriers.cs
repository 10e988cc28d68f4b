/*
 * Breakable barrier whose armour falls on each enemy hit, shown with one of three damage sprites.
 * Ordinary barriers start with the stage's StageArmorAtStart and report every change to the armour
 * slider. Barriers marked as a special skill start at 25, skip the slider and fade out two seconds
 * after breaking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Barriers : MonoBehaviour, IDamageable
{
    private float currentHealthPoints;
    /// <summary>
    /// Indexed by StageDestructionLevels, so it needs at least three sprites: new, damaged,
    /// destroyed.
    /// </summary>
    [SerializeField] List<Sprite> levelOfDestroySprites = new List<Sprite>(3);

    private readonly float startHealthPoints = 25;

    private SpriteRenderer spriteRenderer;

    private GameUIManager uiManager;
    private Stage stage;

    [SerializeField] private bool isSpecialSkill = false;
    public bool IsSpecialSkill { get { return isSpecialSkill; } private set { isSpecialSkill = value; } }


    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        UpdateSprite((int)StageDestructionLevels.BRAND_NEW);
        currentHealthPoints = startHealthPoints;
        uiManager = FindObjectOfType<GameUIManager>();
        stage = FindObjectOfType<Stage>();
        
        IsSpecialSkill = isSpecialSkill;

        if (!IsSpecialSkill)
        {
            currentHealthPoints = stage.StageArmorAtStart;
        }
    }


    public void TakeHitFromAnEnemy(float enemyDamage)
    {
        if (currentHealthPoints <= 0)
            return;
        currentHealthPoints -= enemyDamage;
        if (currentHealthPoints <= 0)
        {
            UpdateSprite((int)StageDestructionLevels.COMPLETELY_DESTROYED);
            Destroy();
        }
        else if (currentHealthPoints < ((IsSpecialSkill ? startHealthPoints : stage.StageArmorAtStart) * 0.5f))
        {
            UpdateSprite((int)StageDestructionLevels.MEDIUM_DAMAGED);
        }

        if(!IsSpecialSkill)
            uiManager.UpdateArmorSlider(currentHealthPoints, stage.StageArmorAtStart);
    }

    private void Destroy()
    {
        spriteRenderer.sortingOrder = 1;
        var colliders = GetComponents<Collider2D>();
        foreach (var cld in colliders)
        {
            // Moving each collider far off by offset, rather than removing it, keeps the
            // components while the broken barrier no longer overlaps anything near it.
            cld.offset = new Vector2(-100, -100);
        }
        if (IsSpecialSkill)
            StartCoroutine(DestroyObject());
    }

    private void UpdateSprite(int destructionLevel)
    {
        spriteRenderer.sprite = levelOfDestroySprites[destructionLevel];
    }

    private IEnumerator DestroyObject()
    {
        yield return new WaitForSeconds(2f);
        gameObject.GetOrAddComponent<ObjectFader>().Run(0.05f, 0.01f, ObjectFader.ActionAfterFadeOut.Destroy);
    }

    enum StageDestructionLevels
    {
        BRAND_NEW = 0,
        MEDIUM_DAMAGED = 1,
        COMPLETELY_DESTROYED = 2
    }
}
