/*
 * Base musician behaviour. Start reads the saved bonus factors, picks the projectile prefab for
 * the musician's upgrade level and registers it with the pool. Each Update then checks whether the
 * touch is over UI, counts down the fire timer and shoots while the button is held. A shot aims
 * pointShoot at the pointer and draws a projectile from the pool, sometimes followed by a delayed
 * second shot. Shooting is blocked by the static canShoot shared by all musicians, by the
 * per-instance CanShootSelf, or by a charm.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class PlayerController : MonoBehaviour
{
    [Header("PLAYER VARIABLES")]
    [SerializeField]
    protected Transform pointShoot;
    [SerializeField]
    protected string keyMusician;
    [SerializeField]
    protected int musicianID;

    [Header("PLAYER ATTACKS")]
    [SerializeField]
    protected List<GameObject> attacksList;

    [SerializeField]
    protected float attackSpeed = 1;

    [SerializeField]
    protected int averageProjectileAmount = 10;

    /// <summary>
    /// Static, so one change affects every musician; the drag skill clears it and Start sets it
    /// back to true.
    /// </summary>
    public static bool canShoot = true;
    protected Vector2 shootDirection;

    protected Animator animator;

    protected GameObject currentProjectile;

    [SerializeField]
    protected SpriteRenderer charmEffectSprite;

    protected bool checkUI = false;
    protected bool vocalSolo = false;
    protected float timer;
    private bool musicianIsScared = false;
    private bool isCharmed = false;
    protected bool animatorHasBeenStopped = false;

    protected float doubleShotChance = 0;
    protected float criticalChance = 0;
    protected float recoilPower = 0;
    protected float damage = 0;

    public int MusicianID
    {
        get { return musicianID; }
        set { musicianID = value; }
    }
    public string KeyMusician { get { return keyMusician; } }
    public float DoubleShotChange { get { return doubleShotChance; } }
    public float CriticalChance { get { return criticalChance; } }
    public float RecoilPower { get { return recoilPower; } }
    public float Damage { get { return damage; } }
    public bool MusicianIsScared { get { return musicianIsScared; } set { musicianIsScared = value; } }
    /// <summary>
    /// Per-instance gate that the dive skill clears and restores when it finishes.
    /// </summary>
    public bool CanShootSelf { get; set; }

    protected virtual void SetProjectiles()
    {
        // The upgrade level is used as an index, so attacksList needs at least level + 1 entries.
        currentProjectile = attacksList[GetCurrentUpgradeLevel()];
        Pool.instance.RegisterObjectPrefab(currentProjectile, averageProjectileAmount);
    }

    // Start is called before the first frame update
    protected virtual void Start()
    {
        SetBonuses();
        FindComponents();
        SetProjectiles();

        canShoot = true;
        CanShootSelf = true;
        GetComponent<PlayerCharmEffect>().OnCharmed += Charming;
        GetComponent<PlayerCharmEffect>().OnCharmFinished += Charming;
    }

    private void Charming(bool charmed)
    {
        animator.speed = charmed ? 0 : 1;
        charmEffectSprite.enabled = charmed;
        isCharmed = charmed;
    }

    protected virtual void FindComponents()
    {
        animator = GetComponent<Animator>();
    }

    protected virtual void Update()
    {
        CheckEditor();
        CheckPlatform();
        // timer is reset to 1 after each shot, so attackSpeed is roughly shots per second: at 2,
        // the timer reaches 0 after 0.5 seconds. The timer keeps falling while the button is up,
        // so the first press after a pause fires at once.
        timer -= Time.deltaTime * attackSpeed;
        Shoot();
    }

    protected void Shoot()
    {
        // Returning here skips the idle switch below, so the animator keeps whatever state it was
        // in.
        if (!canShoot || !CanShootSelf || isCharmed)
        {
            return;
        }

        if (Input.GetMouseButton(0) && !checkUI)
        {
            StartAnimation();
            CalculateTouchPosition();
            if (timer <= 0)
            {
                SetAttack();
                timer = 1;
            }
            animatorHasBeenStopped = false;
        }
        else if (!animatorHasBeenStopped)
        {
            StopAnimation();
            animatorHasBeenStopped = true;
        }
    }

    protected void StartAnimation()
    {
        if (animator != null && !musicianIsScared)
        {
            animator.SetBool("attack", true);
            animator.SetBool("idle", false);
        }
    }

    protected void StopAnimation()
    {
        if (animator != null)
        {
            animator.SetBool("idle", true);
            animator.SetBool("attack", false);
        }
    }

    protected void SetBonuses()
    {
        SetCriticalChance();
        SetDoubleShotChance();
        SetRecoilPower();
        SetDamage();
    }

    protected void SetCriticalChance()
    {
        criticalChance = SavedFactors.instance.criticalChance;
        // Converts the saved percentage to a fraction for comparison with Random.value, e.g. 25
        // becomes 0.25.
        criticalChance = criticalChance / 100.0f;

        if (criticalChance > 100)
        {
            criticalChance = 100;
        }
    }

    protected void SetDoubleShotChance()
    {
        doubleShotChance += SavedFactors.instance.doubleShotChance;
        // The same percentage-to-fraction conversion as the critical chance; IsDoubleShot compares
        // the result with Random.value.
        doubleShotChance = doubleShotChance / 100.0f;

        if (doubleShotChance > 100)
        {
            doubleShotChance = 100;
        }
    }

    protected void SetRecoilPower()
    {
        recoilPower = SavedFactors.instance.recoilPower;
    }

    protected void SetDamage()
    {
        damage = SavedFactors.instance.attackDamage;
    }

    protected int GetCurrentUpgradeLevel()
    {
        int upgradeLevel = 0;
        // Keys other than the four listed fall through to level 0.
        if (keyMusician == "GUITARIST")
        {
            upgradeLevel = SavedUnlockedMusicians.instance.currentUpgradeGuitarist;
        }
        else if (keyMusician == "VOCALIST")
        {
            upgradeLevel = SavedUnlockedMusicians.instance.currentUpgradeVocalist;
        }
        else if (keyMusician == "BASSIST")
        {
            upgradeLevel = SavedUnlockedMusicians.instance.currentUpgradeBassist;
        }
        else if (keyMusician == "DRUMMER")
        {
            upgradeLevel = SavedUnlockedMusicians.instance.currentUpgradeDrummer;
            // The drummer's level is capped at 1, so only its first two attacks are ever used.
            if (upgradeLevel > 1) { upgradeLevel = 1; }
        }
        return upgradeLevel;
    }

    private void CalculateTouchPosition()
    {
        Vector3 touchWorldPosition = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
        // The vector points from the touch to the shooting point. For a touch straight above, it
        // is (0, -1), atan2 gives -90 degrees and adding 90 yields 0, which leaves pointShoot's up
        // axis aimed at the touch; projectiles copy this rotation.
        this.shootDirection = (Vector2)pointShoot.transform.position - (Vector2)touchWorldPosition;

        float angle = Mathf.Atan2(shootDirection.y, shootDirection.x) * Mathf.Rad2Deg;

        pointShoot.eulerAngles = new Vector3(0, 0, angle + 90);
    }

    protected void CheckEditor()
    {
    }

    protected void CheckPlatform()
    {
        // Only the first touch is checked; with mouse input and no touches, checkUI stays false.
        checkUI = Input.touches.Length > 0 && EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
    }

    protected void SetAttack()
    {
        // During a vocal solo only an object tagged vocalist keeps attacking, and it gets no
        // double shot.
        if (!musicianIsScared && !vocalSolo)
        {
            Attack();
            if (IsDoubleShot())
            {
                StartCoroutine(MakeDoubleChance());
            }
        }
        else if (!musicianIsScared && vocalSolo && gameObject.CompareTag("vocalist"))
        {
            Attack();
        }
    }

    private IEnumerator MakeDoubleChance()
    {
        yield return new WaitForSeconds(0.2f);
        Attack();
    }

    protected virtual void Attack()
    {
        SoundManager.instance.PlaySoundShoot();
        var shoot = Pool.instance.DrawObjectInstanceFromPool(currentProjectile);
        SetProjectilePosition(shoot);
        // The projectile is positioned before it is activated, so anything that runs on enable
        // starts from the shooting point.
        shoot.SetActive(true);
        AccuracyManager.instance.NotesFired++;
    }

    protected virtual void SetProjectilePosition(GameObject projectile)
    {
        if (projectile == null) { return; }
        if (pointShoot == null) { return; }
        projectile.transform.eulerAngles = pointShoot.eulerAngles;
        projectile.transform.position = pointShoot.position;
    }

    protected bool IsDoubleShot()
    {
        return Random.value < doubleShotChance;
    }
}
