using UnityEngine;

public class CriticalHit : MonoBehaviour {

	// Use this for initialization
	void Start () {
        gameObject.transform.Rotate(0, 0, 90);
        Destroy(gameObject, .5f);
	}
}
