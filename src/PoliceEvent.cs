/*
 * Game event that can trigger only while the scene's PoliceEventController has not started.
 * Triggering it starts the controller, changes the enemy head icon to the policeman, and reports
 * one enemy.
 */
using UnityEngine;

public class PoliceEvent : GameEvent {
    [SerializeField] private Sprite policemanHead;
    public override bool CanBeTriggered() {
        return !FindObjectOfType<PoliceEventController>().IsStarted;
    }

    public override void TriggerEvent() {
        FindObjectOfType<PoliceEventController>().StartEvent();
        FindObjectOfType<GameUIManager>().EnemiesHeadsChange(policemanHead);
    }

    public override int GetEnemiesCount() {
        return 1;
    }
}
