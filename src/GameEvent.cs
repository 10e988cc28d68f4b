/*
 * A wave that starts an event instead of spawning enemies. EnemiesManager asks the wave prefab's
 * GameEvent how many enemies the event counts toward the level and, when the wave comes, triggers
 * it if it can be triggered.
 */
using UnityEngine;

public abstract class GameEvent : MonoBehaviour {
    public abstract bool CanBeTriggered();

    public abstract void TriggerEvent();

    public abstract int GetEnemiesCount();
}
