using System;
using UnityEngine;

/// <summary>
/// How a level button on the map shows a number of stars: the stars' image, their animation and
/// the size and place of the stars' child.
/// </summary>
[Serializable]
public struct StarPair
{
    public Sprite sprite;
    public RuntimeAnimatorController animator;
    public float xSizeDelta;
    public Vector3 position;
}
