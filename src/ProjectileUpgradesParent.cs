/*
 * Collects every ProjectileBuyingManager beneath it once, on Awake, and redraws them all at start
 * and after any purchase.
 */
using UnityEngine;

public class ProjectileUpgradesParent : MonoBehaviour
{
    ProjectileBuyingManager[] children;
    
    void Awake()
    {
        children = GetComponentsInChildren<ProjectileBuyingManager>();
        UpdateChildren();
    }

    public void UpdateChildren()
    {
        for (int i = 0; i < children.Length; i++)
        {
            children[i].UpdateGraphics();
        }
    }
}
