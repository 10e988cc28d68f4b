/*
 * Exposes four inspector-assigned transforms named for the scene's upper, lower, right and left
 * bounds.
 */
using UnityEngine;

public class SceneConstraints : MonoBehaviour
{
    public Transform upperConstraint;
    public Transform lowerConstraint;
    public Transform rightConstraint;
    public Transform leftConstraint;
}
