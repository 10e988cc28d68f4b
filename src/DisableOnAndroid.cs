using UnityEngine;

public class DisableOnAndroid : MonoBehaviour {

    void Start()
    {
        gameObject.SetActive(false);
    }
}
