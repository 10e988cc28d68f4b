using UnityEngine;

public class PoliceCarRepellersHandler : MonoBehaviour {
    [SerializeField] private Transform[] repellers;

    private void Awake() {
        foreach(var t in repellers) {
            EnemyConstraintsAndRepelling.others.Add(t.gameObject);
        }
    }

    private void OnDestroy() {
        foreach(var t in repellers) {
            EnemyConstraintsAndRepelling.others.Remove(t.gameObject);
        }
    }
}
