/*
 * Static, writable tuning values that CharacterAI reads for its decision delay, deliberate
 * mistakes, and pepper, special and jump chances, so a change affects every AI at once.
 */
namespace Assets.Scripts.AI
{
    public static class AiSetting
    {
        public static float ErrorGrowth = 0.00025f;
        public static float ErrorImunity = 10;
        public static float ErrorDistance = 7;
        public static float ResolutionDelay = 0.3f;
        public static float ResolutionReward = 0.05f;
        public static float ResolutionFine = 0.1f;
        public static float ResolutionDelayRandomDecrease = -0.3f;
        public static float ResolutionDelayRandomIncrease = 0.3f;
        public static float PepperChance = 0.1f;
        public static int PepperDistanceMin = -99;
        public static int PepperDistanceMax = 3;
        public static float SpecialChance = 0.25f;
        public static int SpecialDistanceMin = -10;
        public static int SpecialDistanceMax = 10;
        public static float JumpChance = 0.3f;
        /// <summary>
        /// Distances are the AI's box index minus the enemy's, so -3 means the AI always jumps
        /// puddles when three or more boxes behind.
        /// </summary>
        public static int JumpGuaranteed = -3;
        public static float SpecialJumpChance = 0.5f;
    }
}
