/*
 * Flies a thrown autograph along a curve to a target point, then leaves it on the ground for five
 * real-time seconds before switching it off. StartAutograph sets up the QuadraticMovement curve
 * and Update advances it each frame. Landing starts AutographLife, which raises the static
 * AutographDropped event and later AutographDie through FinalizeAutograph; these events are shared
 * by every autograph.
 */
using System;
using System.Collections;
using UnityEngine;
using Contracts;

public class Autograph : MonoBehaviour
{
    [SerializeField] private float flightSpeed = 5f;

    [SerializeField] private float timeNeededToPickAutographUp = 0f;
    public static Action AutographDropped;
    public static Action AutographDie;
    private readonly float timeOfAutographExistance = 5;
    private QuadraticMovement quadraticMovement;

    private float rotationSpeed = 10000;
    private AudioSource audioSource;
    private SpriteRenderer spriteRenderer;
    private Vector3 targetPosition;
    private float targetX;
    private bool isFlying = false;


    public float TimeNeededToPickAutographUp { get { return timeNeededToPickAutographUp; } }

    public bool HasLanded { get; private set; }

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        quadraticMovement = GetComponent<QuadraticMovement>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        // Reset on each enable, so a re-enabled object does not report a landing before its new
        // flight ends.
        HasLanded = false;
    }

    private void Update()
    {
        if (isFlying)
        {
            UpdateLayer();
            // The flight only advances rightward, at flightSpeed units of x per second, with y
            // taken from the curve; if the target is at or left of the start, this test fails at
            // once and the autograph snaps to Point2.
            if (transform.position.x < targetX)
            {
                var x = transform.position.x;
                x += Time.deltaTime * flightSpeed;
                transform.position = quadraticMovement.GetPoint(x);
                transform.Rotate(Vector3.forward * Time.deltaTime * rotationSpeed);
            }
            else
            {
                transform.position = quadraticMovement.Point2;
                isFlying = false;
                HasLanded = true;
                StartCoroutine(AutographLife());
            }
        }
    }

    private void UpdateLayer()
    {
        spriteRenderer.sortingOrder = GameSetting.MapCoordinateToLayer(transform.position.y + 0.2f);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<Pentagram>())
            ContractsManager.instance.IncrementGoal(GoalType.ItsATrap, false);
    }

    public void StartAutograph(Vector3 position)
    {
        audioSource.Play();
        targetPosition = position;
        transform.position = quadraticMovement.Point1.position;
        targetX = targetPosition.x;
        isFlying = true;
        // Replaces the initial 10000 with a random value from 9 to 11, applied in Update as
        // degrees per second.
        rotationSpeed = UnityEngine.Random.Range(9f, 11f);
        quadraticMovement.Point2 = targetPosition;
        quadraticMovement.GetCoefficients();
    }

    private IEnumerator AutographLife()
    {
        if (AutographDropped != null)
            AutographDropped();
        yield return new WaitForSecondsRealtime(timeOfAutographExistance);
        FinalizeAutograph();
    }

    public void FinalizeAutograph()
    {
        StopCoroutine(AutographLife());
        if (AutographDie != null)
            AutographDie();
        gameObject.SetActive(false);
    }
}
