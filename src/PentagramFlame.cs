/*
 * Keeps this flame on the position of the object it burns during each physics step, until
 * FinishBurning clears the target and deactivates the flame.
 */
using UnityEngine;

public class PentagramFlame : MonoBehaviour {
    public Transform BurningObject { get; set; }

    private void FixedUpdate()
    {
        if (BurningObject)
        {
            transform.position = BurningObject.position;
        }
    }

    public void FinishBurning()
    {
        BurningObject = null;
        gameObject.SetActive(false);
    }
}
