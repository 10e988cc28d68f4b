/*
 * Runs the tramp event of the city stage. A while after the stage starts, or when the cheat key
 * sends StartEvent, the sleeping tramp is woken: his animator wakes him, and he comes up onto the
 * stage. The event goes on until he is killed or has walked back to his bench; both call
 * FinishEvent.
 */
using System.Collections;
using UnityEngine;

public class GameEventTrampController : MonoBehaviour
{
    [SerializeField] private float minTimeToEvent = 20f;
    [SerializeField] private float maxTimeToEvent = 40f;

    private EnemyTrampAI enemyTrampAI;

    public bool IsGoingOn { get; private set; }

    private void Start()
    {
        enemyTrampAI = FindObjectOfType<EnemyTrampAI>();
        StartCoroutine(WaitForEvent());
    }

    private IEnumerator WaitForEvent()
    {
        yield return new WaitForSeconds(Random.Range(minTimeToEvent, maxTimeToEvent));
        StartEvent();
    }

    private void StartEvent()
    {
        // An event started early, by the cheat key, replaces the one still waiting.
        StopAllCoroutines();

        IsGoingOn = true;
        enemyTrampAI.GetComponent<Animator>().SetTrigger("wakeup");
    }

    public void FinishEvent()
    {
        IsGoingOn = false;
    }
}
