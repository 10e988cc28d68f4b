/*
 * Adds each repeller's GameObject to the shared EnemyConstraintsAndRepelling.others collection in
 * Awake, and removes them in OnDestroy.
 */
using UnityEngine;

public class PoliceCarRepellersHandler : MonoBehaviour {
    [SerializeField] private Transform[] repellers;

    private void Awake() {
        foreach(var repeller in repellers) {
            EnemyConstraintsAndRepelling.others.Add(repeller.gameObject);
        }
    }

    private void OnDestroy() {
        foreach(var repeller in repellers) {
            EnemyConstraintsAndRepelling.others.Remove(repeller.gameObject);
        }
    }
}
