/*
 * Tracks per-game flags and two persisted counters, and reports achievements through Unity's
 * Social API. CheckAchievements reads Score and the Use flags, reports any achievement earned,
 * clears the flags and saves the counters to PlayerPrefs.
 */
namespace Game.Achivements {
    using UnityEngine;

    public class Achivement {
        public static int Score;
        public static bool UsePepper;
        public static bool UseSave;
        public static bool UseSpecial;
        public static bool UseJump;

        /// <summary>
        /// Kept across sessions in PlayerPrefs through SaveData and LoadData. SendLose clears
        /// GamesContract.
        /// </summary>
        public static int GamesContract;
        public static int GamesNotSpecial;


        private const string leaderboard_top_single      = "LEADERBOARD_TOP_SINGLE_ID";
        private const string leaderboard_top_pvp         = "LEADERBOARD_TOP_PVP_ID";
        private const string achievement_arena_champion  = "ACHIEVEMENT_ARENA_CHAMPION_ID";
        private const string achievement_tough           = "ACHIEVEMENT_TOUGH_ID";
        private const string achievement_unbeatable      = "ACHIEVEMENT_UNBEATABLE_ID";
        private const string achievement_professional    = "ACHIEVEMENT_PROFESSIONAL_ID";
        private const string achievement_head_start      = "ACHIEVEMENT_HEAD_START_ID";


        public static void SaveData() {
            PlayerPrefs.SetInt("ach_GamesContract", GamesContract);
            PlayerPrefs.SetInt("ach_GamesNotSpecial", GamesNotSpecial);

            PlayerPrefs.Save();
        }

        public static void LoadData() {
            GamesNotSpecial = PlayerPrefs.GetInt("ach_GamesNotSpecial", 0);
            GamesContract = PlayerPrefs.GetInt("ach_GamesContract", 0);
        }

        public static void SendTop() {
            // A progress of 100 reports the achievement as complete. No callback is passed, so the
            // result is not checked.
            Social.ReportProgress(achievement_arena_champion, 100, null);
        }

        public static void SendLose() {
            GamesContract = 0;
            SaveData();
        }



        /// <summary>
        /// Static only and never saved, so each of these achievements is reported at most once per
        /// session.
        /// </summary>
        private static bool _unbeatableComplete;
        private static bool _toughComplete;

        public static void CheckAchievements() {
            Debug.LogFormat("Score: {0}; UsePepper: {1}; UseSave: {2}; UseJump: {3}; UseSpecial: {4}",
                Score, UsePepper, UseSave, UseJump, UseSpecial);
            

            // Example: Score 45 with no pepper, save, jump or special meets the tough rule but not
            // unbeatable. Unbeatable needs 60 but ignores jumps and specials.
            if (Score >= 60 && !UsePepper && !UseSave && !_unbeatableComplete)
            {
                Debug.Log("achievement_unbeatable - complete");
                Social.ReportProgress(achievement_unbeatable, 100, null);
                _unbeatableComplete = true;
            }

            if (Score >= 30 && !UsePepper && !UseSave && !UseJump && !UseSpecial && !_toughComplete)
            {
                Debug.Log("achievement_tough - complete");
                _toughComplete = true;
                Social.ReportProgress(achievement_tough, 100, null);
            }

            // Each counter is reset after reporting, so the achievement is reported again after
            // another 20.
            if (GamesContract >= 20)
            {
                Debug.Log("achievement_professional - complete");
                Social.ReportProgress(achievement_professional, 100, null);
                GamesContract = 0;
            }

            if (GamesNotSpecial >= 20)
            {
                Debug.Log("achievement_head_start - complete");
                Social.ReportProgress(achievement_head_start, 100, null);
                GamesNotSpecial = 0;
            }

            // Using special or pepper in this game breaks the GamesNotSpecial streak. This happens
            // after the check for 20 has already run.
            if (UseSpecial || UsePepper)
            {
                GamesNotSpecial = 0;
            }
            // The per-game flags are cleared for the next game, while the once-per-session flags
            // stay set.
            UsePepper = false;
            UseJump = false;
            UseSave = false;
            UseSpecial = false;

            SaveData();
        }
    }    
}
