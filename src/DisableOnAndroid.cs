using UnityEngine;

public class DisableOnAndroid : MonoBehaviour {

    void Start()
    {
#if UNITY_ANDROID
        gameObject.SetActive(false);
#endif
    }
}
