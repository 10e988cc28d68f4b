/*
 * Serializable data for one wave slot: the wave type, enemy prefab, formation shape, enemy count
 * and delay until the next wave. It is edited in the inspector and read through read-only
 * properties; only Prefab can be written directly.
 */
using System;
using UnityEngine;

/// <summary>
/// A very simple class used a lot in EnemyManager - each slot in the EnemyWaveManager class consists of a field of a type EnemyInformation.
/// 
/// You can use it within the editor via a custom property drawer.
/// </summary>
[Serializable]
public class EnemyInformation
{
    public enum WaveType
    {
        Mobs,
        Boss,
        Event
    }

    [SerializeField] private WaveType Type;
    [SerializeField] public GameObject Prefab;
    [SerializeField] private GameObject FormationShape;
    [SerializeField] private int Count;
    [SerializeField] private float Interval;

    /// <summary>
    /// The serialized Count, exposed as the number of enemies in the wave.
    /// </summary>
    public int EnemiesInWaveCount
    {
        get { return Count; }
    }

    public float TimeToNextWave
    {
        get { return Interval; }
    }

    public WaveType type
    {
        get
        {
            return Type;
        }
    }

    public GameObject formationShape
    {
        get
        {
            return FormationShape;
        }
    }
}
