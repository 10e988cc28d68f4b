using System;

namespace Contracts
{
    /// <summary>
    /// What a fulfilled contract pays: the kind of reward and how much of it. Saved with
    /// BinaryFormatter inside SavedContracts.
    /// </summary>
    [Serializable]
    public class Reward
    {
        public RewardType type;
        private int award;

        public int Award
        {
            get { return award; }
        }

        public Reward(RewardType type, int award)
        {
            this.type = type;
            this.award = award;
        }
    }
}
