/*
 * Extends the base musician with a solo special. A charge timer fills the UI bar over
 * TimeToFireSpecial seconds; a tap while charged starts a solo that swaps in the burst projectile
 * and raises attackSpeed, and StopSpecial ends it after specialDuration seconds. Each frame it
 * checks for a bee-type scaring enemy, and while one exists, charging pauses and a running solo
 * keeps draining with normal fire.
 */
using UnityEngine;

/// <summary>
/// This class represents the vocalist musician behavior.
/// </summary>
public class VocalistController : PlayerController
{
    [SerializeField]
    private SpriteRenderer soloIndicator;

    private float timerToSpecialAttack;
    private float timerDurationSpecialAttack;
    private float startAttackSpeed;
    private bool specialReady;
    private GameUIManager uiManager;

    //Special attack features
    private float specialDuration = 5f;
    private float attackSpeedBoost = 7.5f;
    private int averageBurstProjectilesAmount = 12;

    public float TimeToFireSpecial { get; set; }
    public bool VocalistScared { get; set; }

    public VocalistController()
    {
        VocalistScared = false;
        // Base charge time of 40 seconds, which SetProjectiles divides by the square root of
        // upgrade level + 1; level 3 gives 40 / 2 = 20.
        TimeToFireSpecial = 40; //Time until special atk is ready
    }

    protected override void SetProjectiles()
    {
        // attacksList[0] is the normal shot and attacksList[1] the solo burst, which gets the
        // larger pool.
        Pool.instance.RegisterObjectPrefab(attacksList[0], 1);
        Pool.instance.RegisterObjectPrefab(attacksList[1], averageBurstProjectilesAmount);

        TimeToFireSpecial = TimeToFireSpecial / Mathf.Sqrt(SavedUnlockedMusicians.instance.currentUpgradeVocalist + 1);
        currentProjectile = attacksList[0];
    }

    protected override void Start()
    {
        base.Start();
        FindComponents();
        // Recorded after base.Start so that StopSpecial and LooseBarWhileScared can restore the
        // unboosted speed.
        startAttackSpeed = attackSpeed;
    }

    protected override void FindComponents()
    {
        base.FindComponents();
        uiManager = FindObjectOfType<GameUIManager>();
    }

    protected override void Update()
    {
        CheckIfVocalistScared();
        base.Update();

        if(!VocalistScared)
        {
            CheckEditor();
            CheckPlatform();
            timerToSpecialAttack += Time.deltaTime;
            Shoot();
            // Once charged, the solo waits for a fresh press on non-UI space, since
            // GetMouseButtonDown is true only in the frame of the press.
            if (timerToSpecialAttack >= TimeToFireSpecial && !specialReady)
            {
                SetIfSpecialIsUnready();
            }

            if (specialReady)
            {
                SetSpecialAttack(1f);
            }
            else
            {
                // A positive argument fills the bar toward the charge time; during a solo,
                // negative values drain it.
                uiManager.UpdateVocalistBar(TimeToFireSpecial);
            }
        }
        else if(VocalistScared && !vocalSolo)
        {
            uiManager.PauseVocalistBar();
        }

        if (VocalistScared && vocalSolo)
        {
            LooseBarWhileScared();
        }
    }

    private void LooseBarWhileScared()
    {
        currentProjectile = attacksList[0];
        attackSpeed = startAttackSpeed;
        timerDurationSpecialAttack += Time.deltaTime / 1f;
        // Unlike SetSpecialAttack, this forces the normal projectile and speed back, but time
        // spent scared still counts toward the 5-second solo.
        uiManager.UpdateVocalistBar(-(1f * specialDuration));
        if (timerDurationSpecialAttack >= specialDuration)
        {
            StopSpecial();
        }
    }

    private void SetSpecialAttack(float timeDivisor)
    {
        currentProjectile = attacksList[1];
        timerDurationSpecialAttack += Time.deltaTime / timeDivisor;
        uiManager.UpdateVocalistBar(-(timeDivisor * specialDuration));
        if (timerDurationSpecialAttack >= specialDuration)
        {
            StopSpecial();
        }
    }

    private void StartSpecial()
    {
        if (!MusicianIsScared)
        {
            soloIndicator.gameObject.SetActive(true);
            specialReady = true;
            // A speed of 7.5 with the timer reset to 1 gives about 7.5 shots per second.
            attackSpeed = attackSpeedBoost;
            uiManager.EndVocalistBarAnimation();
        }
    }

    public void StopSpecial()
    {
        currentProjectile = attacksList[0];
        attackSpeed = startAttackSpeed;
        specialReady = false;
        timerToSpecialAttack = 0;
        timerDurationSpecialAttack = 0;
        vocalSolo = false;
        soloIndicator.gameObject.SetActive(false);
    }

    private void SetIfSpecialIsUnready()
    {
        if (Input.GetMouseButtonDown(0) && !checkUI)
        {
            StartSpecial();
            vocalSolo = true;
        }
        else
        {
            uiManager.VocalistBarReadyAnimation();
        }
    }

    public void CheckIfVocalistScared()
    {
        // The EnemyWhoScares returned by FindObjectOfType is checked for the Bee type on every
        // frame.
        if(FindObjectOfType<EnemyWhoScares>() != null && FindObjectOfType<EnemyWhoScares>().EnemyType == EnemyWhoScares.Type.Bee)
        {
            VocalistScared = true;
        }
        else
        {
            VocalistScared = false;
        }
    }
}
