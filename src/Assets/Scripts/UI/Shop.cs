/*
 * Holds an empty Shop component and FoodService, a static class of string constants. They name two
 * leaderboard IDs, one for PvP and one for single play, and five achievement IDs.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class Shop : MonoBehaviour
    {
    }
}

public static class FoodService
{
	public const string leaderboard_top_pvp = "LEADERBOARD_TOP_PVP_ID";
	public const string achievement_arena_champion = "ACHIEVEMENT_ARENA_CHAMPION_ID";
	public const string achievement_tough = "ACHIEVEMENT_TOUGH_ID";
	public const string leaderboard_top_single = "LEADERBOARD_TOP_SINGLE_ID";
	public const string achievement_unbeatable = "ACHIEVEMENT_UNBEATABLE_ID";
	public const string achievement_professional = "ACHIEVEMENT_PROFESSIONAL_ID";
	public const string achievement_head_start = "ACHIEVEMENT_HEAD_START_ID";
}
