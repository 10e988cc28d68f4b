/*
 * The tramp event of the city stage, an event wave like PoliceEvent. When its wave comes, or when
 * the cheat key sends StartEvent, the sleeping tramp is woken: his animator wakes him, and he comes
 * up onto the stage. The event goes on until he is killed or has walked back to his bench; both
 * call FinishEvent. The wave prefab's copy hands the event to the one in the scene, which Cheats
 * and the tramp find.
 */
using UnityEngine;

public class GameEventTrampController : GameEvent
{
    public bool IsGoingOn { get; private set; }

    public override bool CanBeTriggered()
    {
        return !FindObjectOfType<GameEventTrampController>().IsGoingOn;
    }

    public override void TriggerEvent()
    {
        FindObjectOfType<GameEventTrampController>().StartEvent();
    }

    // The tramp is no enemy the level waits for: he may walk back to his bench, and his death is not
    // counted as a kill.
    public override int GetEnemiesCount()
    {
        return 0;
    }

    private void StartEvent()
    {
        IsGoingOn = true;
        FindObjectOfType<EnemyTrampAI>().GetComponent<Animator>().SetTrigger("wakeup");
    }

    public void FinishEvent()
    {
        IsGoingOn = false;
    }
}
