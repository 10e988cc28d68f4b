using System;
using UnityEngine;

/// <summary>
/// A number and the sprite that shows it (see AmountTextProvider).
/// </summary>
[Serializable]
public struct TextSprite
{
    public int amount;
    public Sprite sprite;
}
