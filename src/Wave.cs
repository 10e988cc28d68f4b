/*
 * Holds an inspector-filled EnemyInformation list; Waves returns the list itself, not a copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class Wave : MonoBehaviour
{
    [SerializeField]
    private List<EnemyInformation> waves = new List<EnemyInformation>();
    
    public List<EnemyInformation> Waves
    {
        get { return waves; }
    }
}
