/*
 * Central hub each enemy carries. It caches the enemy's components and managers so the other enemy
 * scripts reach each other through it. It owns the per-frame movement sum that the movement,
 * bounds and repelling scripts add to. It also runs the enemy's lifecycle: reset on enable, taking
 * damage, dying, fading after the death animation, paying out money and deactivating. Appearing,
 * dying and disabling are announced through static events.
 */
using System;
using UnityEngine;

/// <summary>
/// The enemies brain. Contains (almost) every necessary method and caches some component referneces for pretty fast operations.
/// </summary>
public sealed class EnemyCore : MonoBehaviour
{
	/// <summary>
	/// These events are static, so one listener hears about every enemy; they are raised on enable,
	/// when dying starts and on disable.
	/// </summary>
	public static event Action<EnemyCore> Action_OnAppeared;
	public static event Action<EnemyCore> Action_OnDied;
	public static event Action<EnemyCore> Action_OnDisabled;

	// Cached components
	public Collider2D _Collider2D { get; private set; }
	public Animator _Animator { get; private set; }
	public Rigidbody2D _Rigidbody2D { get; private set; }

	// Cached managers
	public GameManager _GameManager { get; private set; }

	public EnemiesManager _EnemiesManager { get; private set; }

	// Cached to-be-more-specific-enemy-scripts
	public EnemyHealth _EnemyHealth { get; private set; }

	public EnemyMovementBase _EnemyMovement { get; private set; }
	public EnemyControllerBase _EnemyController { get; private set; }
	public EnemyRendererManager _EnemyRenderer { get; private set; }
	public EnemyAIBase _EnemyAI { get; private set; }

	[SerializeField] public int money;
	/// <summary>
	/// Offsets added by other scripts during a frame; Update applies the total once and then zeroes
	/// it.
	/// </summary>
	[HideInInspector] public Vector3 deltaPosition;
	public Sprite _HeadSprite;

	private void Awake()
	{
		// Get all references to components
		GetBaseComponents();

		// Calculate how many gold should be dropped by the enemy on his death
		if (Data.instance && Data.instance.SurvivalLevel)
		{
			// Survival levels halve the reward once per instance, rounding to the nearest whole
			// number. For example, 5 becomes Mathf.RoundToInt(2.5), which is 2 because halves
			// round to even.
			money = Mathf.RoundToInt(money * 1f / 2f);
		}
	}

	private void OnEnable()
	{
		// Reset common enemy components
		_Collider2D.enabled = true;
		// Enemies can be re-enabled after dying with the animator off and the collider disabled,
		// so both are restored here along with the flags.
		_Animator.enabled = true;
		_Animator.speed = 1f;
		_EnemyAI.ClearFlags();

		ExtensionMethods.Invoke(Action_OnAppeared, this);
	}

	private void Update()
	{
		if (deltaPosition.x != 0 || deltaPosition.y != 0)
		{
			transform.position += deltaPosition;
			deltaPosition = Vector3.zero;
		}
	}

	private void GetBaseComponents()
	{
		// Cache component referneces
		_Collider2D = GetComponent<Collider2D>();
		_Animator = GetComponent<Animator>();
		_Rigidbody2D = GetComponent<Rigidbody2D>();

		// Cache managers references
		_GameManager = FindObjectOfType<GameManager>();
		_EnemiesManager = FindObjectOfType<EnemiesManager>();

		// Cache more specific enemy references
		_EnemyHealth = GetComponent<EnemyHealth>();
		_EnemyMovement = GetComponent<EnemyMovementBase>();
		_EnemyRenderer = GetComponent<EnemyRendererManager>();
		_EnemyController = GetComponent<EnemyControllerBase>();
		_EnemyAI = GetComponent<EnemyAIBase>();
	}

	public void StopCoroutines()
	{
		StopAllCoroutines();

		// StopAllCoroutines only affects the behaviour it is called on, so every script on the
		// enemy is stopped as well, ending any running stun or heart effect.
		MonoBehaviour[] monoBehaviours = GetComponents<MonoBehaviour>();

		for (int i = 0; i < monoBehaviours.Length; i++)
		{
			monoBehaviours[i].StopAllCoroutines();
		}
	}

	/// <summary>
	/// Checks if current enemy is in state to be projectile's target.
	/// </summary>
	public bool IsAlive()
	{
		return !_EnemyAI.IsFadingOrDying();
	}

	/// <summary>
	/// Kills the enemy - would you had thought. What else could possibly happen . . ..
	/// Sets EnemyMovement to Dying, decrease the money for battlefield and trigger the death animation.
	/// </summary>
	public void StartDying()
	{
		// Dying is set first so IsAlive is already false for anything that runs during the steps
		// below.
		_EnemyAI.SetDying();

		// Commands the enemy to stop all current movements
		StopCoroutines();

		_EnemyRenderer.BringBackColors();
		_EnemyMovement.TurnStunPointerOff();

		_Animator.speed = 1f;
		// With the collider off, the corpse no longer receives hits.
		_Collider2D.enabled = false;

		_Animator.SetTrigger("die");

		Contracts.ContractsManager.instance.IncrementGoal(Contracts.GoalType.KillEnemies, false);

		ExtensionMethods.Invoke(Action_OnDied, this);
	}

	public void SetToFading()
	{
		_Animator.enabled = false;
		_EnemyAI.SetAIFlag(EnemyAIBase.Modifiers.Fading, true);
	}

	public void EnemyWasHit(float projectileDamage)
	{
		AccuracyManager.instance.NotesHit++;
		_EnemyRenderer.UpdateLayer();
		SoundManager.instance.PlaySoundHit();
		_EnemyHealth.UpdateEnemyHealth(projectileDamage);
	}

	/// <summary>
	/// Called when enemy's animation dissapears.
	/// The idea is that his corpse rots for a little while so you can earn the money for his death.
	/// </summary>
	public void InformManagersOfDeath()
	{
		// Money is paid here, after the corpse has finished, rather than in StartDying.
		_GameManager.TakeMoneyFromEnemy(money);
		_EnemiesManager.DeactivateEnemy(this.gameObject);
	}

	public void Disable()
	{
		// Deactivating runs the scripts' OnDisable first, which removes the enemy from shared
		// lists before listeners are told.
		gameObject.SetActive(false);
		ExtensionMethods.Invoke(Action_OnDisabled, this);
	}
}
