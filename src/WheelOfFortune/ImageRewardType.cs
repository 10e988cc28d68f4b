using System;
using UnityEngine.UI;

namespace WheelOfFortune
{
    /// <summary>
    /// One side of the wheel: its image, and the kind and amount of the prize it pays.
    /// </summary>
    [Serializable]
    public struct ImageRewardType
    {
        public enum Type
        {
            Money,
            GoldenRecords
        }

        public Image image;
        public int amount;
        public Type type;
    }
}
