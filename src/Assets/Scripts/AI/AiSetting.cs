using System;

namespace Assets.Scripts.AI
{
    public static class AiSetting
    {
        /// <summary>
        /// Chances are compared against Random.value in 0..1; delays are seconds.
        /// </summary>
        public static Single ErrorGrowth = 0.00025f;
        public static Single ErrorImunity = 10;
        public static Single ErrorDistance = 7;
        public static Single ResolutionDelay = 0.3f;
        /// <summary>
        /// Reward and Fine are seconds per tile of Dist, which is own tile index minus the enemy's.
        /// </summary>
        public static Single ResolutionReward = 0.05f;
        public static Single ResolutionFine = 0.1f;
        public static Single ResolutionDelayRandomDecrease = -0.3f;
        public static Single ResolutionDelayRandomIncrease = 0.3f;
        public static Single PepperChance = 0.1f;
        /// <summary>
        /// Pepper allowed from far behind up to 3 tiles ahead.
        /// </summary>
        public static Int32 PepperDistanceMin = -99;
        public static Int32 PepperDistanceMax = 3;
        public static Single SpecialChance = 0.25f;
        public static Int32 SpecialDistanceMin = -10;
        public static Int32 SpecialDistanceMax = 10;
        public static Single JumpChance = 0.3f;
        public static Int32 JumpGuaranteed = -3;
        public static Single SpecialJumpChance = 0.5f;
    }
}
